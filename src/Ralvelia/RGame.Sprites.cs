/*
 * Builds quad geometry into shared mesh buffers. Each method writes one or three quads at the slot
 * given by quadIndex, filling four consecutive entries each in vertices, colors and UVs, and then
 * advances quadIndex. Once quadIndex has reached the capacity limit, a call writes nothing. Vertex
 * positions negate the caller's y (the mesh gets -position.y) and take z from z_offset. Texture
 * coordinates come from the atlas_left_top and atlas_right_bottom rectangle picked by tex_index.
 * The Sprite variants multiply their size by atlas_sprite_size, the Quad variants use their
 * half-extents as given, and the Full variants map the whole 0..1 texture range instead of an
 * atlas cell.
 */
using UnityEngine;

namespace Ralvelia
{
  public partial class RGame
  {

    /// <summary>
    /// Unlike the centred methods, position here becomes vertex 0, and the quad is rotated about
    /// that corner rather than its centre. Example: rotation 0, scale (1,1) and a cell size of
    /// (8,4) give corners at x = px and px+16 and at y = -py and -py+8. Rotation is in radians, as
    /// Mathf.Sin expects. At π/2 the edge from vertex 0 to vertex 1 points along +x instead of +y,
    /// so a positive angle turns the quad clockwise in the y-up mesh space.
    /// </summary>
    public void DrawSpriteCornerRotated(Vector2 position, Vector2 scale, float rotation, Color c, int tex_index)
    {
      // The size is scaled on the local copy of scale before the capacity check, so
      // atlas_sprite_size is indexed with tex_index even when the quad is then dropped.
      scale.x *= atlas_sprite_size[tex_index].x;
      scale.y *= atlas_sprite_size[tex_index].y;

      // When quadIndex has reached numTotalQuads nothing below runs: no slot is written and
      // quadIndex stays where it is.
      if (quadIndex < numTotalQuads)
			{
				float sine = Mathf.Sin(rotation);
				float cosine = Mathf.Cos(rotation);
					
				// Each quad owns four consecutive slots, so quad n starts at 4n, and the vertices,
				// colors and UVs arrays need at least numTotalQuads*4 entries.
				int start_index = quadIndex * 4;
				
        // Vertex 1 is reached along the rotated up direction (sin, cos) times the full height, and
        // vertex 3 along the rotated right direction (cos, -sin) times the full width. Vertex 2 is
        // the sum of both, so the corners stay a rectangle at any angle. The 2f factors make the
        // quad span 2*scale, the same total size the centred methods produce from their
        // half-extents.
        vertices[start_index + 0].x = position.x;
        vertices[start_index + 1].x = position.x + sine * scale.y*2f;
        vertices[start_index + 2].x = position.x + cosine * scale.x*2f + sine * scale.y*2f;
        vertices[start_index + 3].x = position.x + cosine * scale.x*2f;

	      // Starting from -position.y turns the caller's y into the mesh's upward y; a larger
	      // position.y places the quad lower in mesh space.
	      vertices[start_index + 0].y = -position.y;
        vertices[start_index + 1].y = -position.y + cosine * scale.y*2f;
        vertices[start_index + 2].y = -position.y + cosine * scale.y*2f - sine * scale.x*2f;
        vertices[start_index + 3].y = -position.y - sine * scale.x*2f;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        // Every atlas method uses this UV layout. Vertices 0 and 1 take the cell's left x and
        // vertices 2 and 3 its right x. Vertices 1 and 2, the upper edge in mesh space, take
        // atlas_left_top.y, and vertices 0 and 3 take atlas_right_bottom.y. This puts the cell's
        // left-top corner on vertex 1.
        UVs[start_index].x = atlas_left_top[tex_index].x;
        UVs[start_index + 1].x = atlas_left_top[tex_index].x;
        UVs[start_index + 2].x = atlas_right_bottom[tex_index].x;
        UVs[start_index + 3].x = atlas_right_bottom[tex_index].x;

        UVs[start_index + 2].y = atlas_left_top[tex_index].y;
        UVs[start_index + 3].y = atlas_right_bottom[tex_index].y;

        UVs[start_index + 0].y = atlas_right_bottom[tex_index].y;
        UVs[start_index + 1].y = atlas_left_top[tex_index].y;

				// The counter is advanced only after all four slots are filled; the next call's
				// capacity check and slot position both read it.
				quadIndex++;
			}
    }

    /// <summary>
    /// Centred sprite where scale multiplies the atlas cell size and the result is used as a
    /// half-extent. Example: scale (1,1) on a cell of size (8,4) spans x px-8..px+8 and y
    /// -py-4..-py+4, a 16 by 8 quad.
    /// </summary>
    public void DrawSprite(Vector2 position, Vector2 scale, Color c, int tex_index)
    {
      scale.x *= atlas_sprite_size[tex_index].x;
      scale.y *= atlas_sprite_size[tex_index].y;

			if (quadIndex < numTotalQuads)
			{				
				int start_index = quadIndex * 4;
				
        // The corners go clockwise in the y-up mesh space: 0 lower left, 1 upper left, 2 upper
        // right, 3 lower right. The UV and colour entries at the same offsets rely on this order.
        vertices[start_index + 0].x = position.x - scale.x;
        vertices[start_index + 1].x = position.x - scale.x;
        vertices[start_index + 2].x = position.x + scale.x;
        vertices[start_index + 3].x = position.x + scale.x;

        vertices[start_index + 0].y = -position.y - scale.y;
        vertices[start_index + 1].y = -position.y + scale.y;
        vertices[start_index + 2].y = -position.y + scale.y;
        vertices[start_index + 3].y = -position.y - scale.y;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        UVs[start_index].x = atlas_left_top[tex_index].x;
        UVs[start_index + 1].x = atlas_left_top[tex_index].x;
        UVs[start_index + 2].x = atlas_right_bottom[tex_index].x;
        UVs[start_index + 3].x = atlas_right_bottom[tex_index].x;

        UVs[start_index + 2].y = atlas_left_top[tex_index].y;
        UVs[start_index + 3].y = atlas_right_bottom[tex_index].y;

        UVs[start_index + 0].y = atlas_right_bottom[tex_index].y;
        UVs[start_index + 1].y = atlas_left_top[tex_index].y;

				quadIndex++;
			}
    }

    /// <summary>
    /// Same centred, atlas-scaled layout as DrawSprite, but with separate width and height
    /// multipliers and an alpha a that replaces c's own. Example: w 0.5 and h 1 on a cell of size
    /// (8,4) give half-extents 4 and 4, an 8 by 8 quad.
    /// </summary>
    public void DrawSpriteUI(Vector2 position, float w, float h, Color c, float a, int tex_index)
    {
      w *= atlas_sprite_size[tex_index].x;
      h *= atlas_sprite_size[tex_index].y;

      // Color is a struct, so this changes only this call's copy of c; the caller's colour keeps
      // its alpha.
      c.a = a;

			if (quadIndex < numTotalQuads)
			{				
				int start_index = quadIndex * 4;
				
        vertices[start_index + 0].x = position.x - w;
        vertices[start_index + 1].x = position.x - w;
        vertices[start_index + 2].x = position.x + w;
        vertices[start_index + 3].x = position.x + w;

        vertices[start_index + 0].y = -position.y - h;
        vertices[start_index + 1].y = -position.y + h;
        vertices[start_index + 2].y = -position.y + h;
        vertices[start_index + 3].y = -position.y - h;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        UVs[start_index].x = atlas_left_top[tex_index].x;
        UVs[start_index + 1].x = atlas_left_top[tex_index].x;
        UVs[start_index + 2].x = atlas_right_bottom[tex_index].x;
        UVs[start_index + 3].x = atlas_right_bottom[tex_index].x;

        UVs[start_index + 2].y = atlas_left_top[tex_index].y;
        UVs[start_index + 3].y = atlas_right_bottom[tex_index].y;

        UVs[start_index + 0].y = atlas_right_bottom[tex_index].y;
        UVs[start_index + 1].y = atlas_left_top[tex_index].y;

				quadIndex++;
			}
    }

    /// <summary>
    /// Adds rotation about the centre to DrawSpriteUI's atlas-scaled width and height and its alpha
    /// override.
    /// </summary>
    public void DrawSpriteUIRotated(Vector2 position, float w, float h, float rotation, Color c, float a, int tex_index)
    {
      w *= atlas_sprite_size[tex_index].x;
      h *= atlas_sprite_size[tex_index].y;

      c.a = a;

			if (quadIndex < numTotalQuads)
			{				
				float sine = Mathf.Sin(rotation);
				float cosine = Mathf.Cos(rotation);

				int start_index = quadIndex * 4;
				
        // Each corner is the local offset (±w, ±h) turned clockwise in mesh space: x' = cos·x +
        // sin·y and y' = cos·y − sin·x. Example: w 2, h 1 and rotation π/2 move corner 0 from
        // (−2,−1) to (−1,+2) relative to the centre.
        vertices[start_index + 0].x = position.x - cosine * w - sine * h;
        vertices[start_index + 1].x = position.x - cosine * w + sine * h;
        vertices[start_index + 2].x = position.x + cosine * w + sine * h;
        vertices[start_index + 3].x = position.x + cosine * w - sine * h;

        vertices[start_index + 0].y = -position.y - cosine * h + sine * w;
        vertices[start_index + 1].y = -position.y + cosine * h + sine * w;
	      vertices[start_index + 2].y = -position.y + cosine * h - sine * w;
	      vertices[start_index + 3].y = -position.y - cosine * h - sine * w;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        UVs[start_index].x = atlas_left_top[tex_index].x;
        UVs[start_index + 1].x = atlas_left_top[tex_index].x;
        UVs[start_index + 2].x = atlas_right_bottom[tex_index].x;
        UVs[start_index + 3].x = atlas_right_bottom[tex_index].x;

        UVs[start_index + 2].y = atlas_left_top[tex_index].y;
        UVs[start_index + 3].y = atlas_right_bottom[tex_index].y;

        UVs[start_index + 0].y = atlas_right_bottom[tex_index].y;
        UVs[start_index + 1].y = atlas_left_top[tex_index].y;

				quadIndex++;
			}
    }

    /// <summary>
    /// Centred, rotated quad whose half-extents are scale itself, with no atlas_sprite_size
    /// multiplication; only the UV rectangle comes from tex_index.
    /// </summary>
    public void DrawQuadRotated(Vector2 position, Vector2 scale, float rotation, Color c, int tex_index)
    {
			if (quadIndex < numTotalQuads)
			{
				float sine = Mathf.Sin(rotation);
				float cosine = Mathf.Cos(rotation);
					
				int start_index = quadIndex * 4;
				
        // Same corner rotation as DrawSpriteUIRotated, with scale.x and scale.y as the half-width
        // and half-height.
        vertices[start_index + 0].x = position.x - cosine * scale.x - sine * scale.y;
        vertices[start_index + 1].x = position.x - cosine * scale.x + sine * scale.y;
        vertices[start_index + 2].x = position.x + cosine * scale.x + sine * scale.y;
        vertices[start_index + 3].x = position.x + cosine * scale.x - sine * scale.y;

	      vertices[start_index + 0].y = -position.y - cosine * scale.y + sine * scale.x;
	      vertices[start_index + 1].y = -position.y + cosine * scale.y + sine * scale.x;
	      vertices[start_index + 2].y = -position.y + cosine * scale.y - sine * scale.x;
	      vertices[start_index + 3].y = -position.y - cosine * scale.y - sine * scale.x;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        UVs[start_index].x = atlas_left_top[tex_index].x;
        UVs[start_index + 1].x = atlas_left_top[tex_index].x;
        UVs[start_index + 2].x = atlas_right_bottom[tex_index].x;
        UVs[start_index + 3].x = atlas_right_bottom[tex_index].x;

        UVs[start_index + 2].y = atlas_left_top[tex_index].y;
        UVs[start_index + 3].y = atlas_right_bottom[tex_index].y;

        UVs[start_index + 0].y = atlas_right_bottom[tex_index].y;
        UVs[start_index + 1].y = atlas_left_top[tex_index].y;

				quadIndex++;
			}
    }

    /// <summary>
    /// Works like DrawQuadRotated, but the alpha goes to zero on one local side. If fade_left is
    /// true, vertices 0 and 1 (the unrotated left edge) are zeroed; otherwise vertices 2 and 3 (the
    /// right edge) are. Wherever vertex colours are interpolated, this leaves a gradient across the
    /// quad's local width.
    /// </summary>
    public void DrawQuadRotatedFadedLR(Vector2 position, Vector2 scale, float rotation, Color c, int tex_index, bool fade_left)
    {
			if (quadIndex < numTotalQuads)
			{
				float sine = Mathf.Sin(rotation);
				float cosine = Mathf.Cos(rotation);
					
				int start_index = quadIndex * 4;
				
        vertices[start_index + 0].x = position.x - cosine * scale.x - sine * scale.y;
        vertices[start_index + 1].x = position.x - cosine * scale.x + sine * scale.y;
        vertices[start_index + 2].x = position.x + cosine * scale.x + sine * scale.y;
        vertices[start_index + 3].x = position.x + cosine * scale.x - sine * scale.y;

	      vertices[start_index + 0].y = -position.y - cosine * scale.y + sine * scale.x;
	      vertices[start_index + 1].y = -position.y + cosine * scale.y + sine * scale.x;
	      vertices[start_index + 2].y = -position.y + cosine * scale.y - sine * scale.x;
	      vertices[start_index + 3].y = -position.y - cosine * scale.y - sine * scale.x;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        // Color is a struct, so each vertex gets its own copy. Zeroing alpha on two of them below
        // leaves the other two at c's alpha.
        colors[start_index + 0] = colors[start_index + 1] = colors[start_index + 2] = colors[start_index + 3] = c;

        if (fade_left)
        {
          colors[start_index + 0].a = 0;
          colors[start_index + 1].a = 0;
        }
        else
        {
          colors[start_index + 2].a = 0;
          colors[start_index + 3].a = 0;
        }

        UVs[start_index].x = atlas_left_top[tex_index].x;
        UVs[start_index + 1].x = atlas_left_top[tex_index].x;
        UVs[start_index + 2].x = atlas_right_bottom[tex_index].x;
        UVs[start_index + 3].x = atlas_right_bottom[tex_index].x;

        UVs[start_index + 2].y = atlas_left_top[tex_index].y;
        UVs[start_index + 3].y = atlas_right_bottom[tex_index].y;

        UVs[start_index + 0].y = atlas_right_bottom[tex_index].y;
        UVs[start_index + 1].y = atlas_left_top[tex_index].y;

				quadIndex++;
			}
    }

    /// <summary>
    /// Same as DrawQuadRotated, except that depth is added to z_offset. This moves one quad's z
    /// relative to the others in the same buffers without changing z_offset.
    /// </summary>
    public void DrawQuadRotatedDepth(Vector2 position, float depth, Vector2 scale, float rotation, Color c, int tex_index)
    {
			if (quadIndex < numTotalQuads)
			{
				float sine = Mathf.Sin(rotation);
				float cosine = Mathf.Cos(rotation);
					
				int start_index = quadIndex * 4;
				
        vertices[start_index + 0].x = position.x - cosine * scale.x - sine * scale.y;
        vertices[start_index + 1].x = position.x - cosine * scale.x + sine * scale.y;
        vertices[start_index + 2].x = position.x + cosine * scale.x + sine * scale.y;
        vertices[start_index + 3].x = position.x + cosine * scale.x - sine * scale.y;

	      vertices[start_index + 0].y = -position.y - cosine * scale.y + sine * scale.x;
	      vertices[start_index + 1].y = -position.y + cosine * scale.y + sine * scale.x;
	      vertices[start_index + 2].y = -position.y + cosine * scale.y - sine * scale.x;
	      vertices[start_index + 3].y = -position.y - cosine * scale.y - sine * scale.x;

        // Example: depth 0.5 with z_offset 2 puts all four vertices at z = 2.5.
        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = depth + z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        UVs[start_index].x = atlas_left_top[tex_index].x;
        UVs[start_index + 1].x = atlas_left_top[tex_index].x;
        UVs[start_index + 2].x = atlas_right_bottom[tex_index].x;
        UVs[start_index + 3].x = atlas_right_bottom[tex_index].x;

        UVs[start_index + 2].y = atlas_left_top[tex_index].y;
        UVs[start_index + 3].y = atlas_right_bottom[tex_index].y;

        UVs[start_index + 0].y = atlas_right_bottom[tex_index].y;
        UVs[start_index + 1].y = atlas_left_top[tex_index].y;

				quadIndex++;
			}
    }

    /// <summary>
    /// Centred, axis-aligned quad that uses scale directly as the half-extents. Example: scale
    /// (3,2) at (10,5) covers x 7..13 and y −7..−3 in mesh space.
    /// </summary>
    public void DrawQuad(Vector2 position, Vector2 scale, Color c, int tex_index)
    {
			if (quadIndex < numTotalQuads)
			{				
				int start_index = quadIndex * 4;
				
        vertices[start_index + 0].x = position.x - scale.x;
        vertices[start_index + 1].x = position.x - scale.x;
        vertices[start_index + 2].x = position.x + scale.x;
        vertices[start_index + 3].x = position.x + scale.x;

        vertices[start_index + 0].y = -position.y - scale.y;
        vertices[start_index + 1].y = -position.y + scale.y;
        vertices[start_index + 2].y = -position.y + scale.y;
        vertices[start_index + 3].y = -position.y - scale.y;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        UVs[start_index].x = atlas_left_top[tex_index].x;
        UVs[start_index + 1].x = atlas_left_top[tex_index].x;
        UVs[start_index + 2].x = atlas_right_bottom[tex_index].x;
        UVs[start_index + 3].x = atlas_right_bottom[tex_index].x;

        UVs[start_index + 2].y = atlas_left_top[tex_index].y;
        UVs[start_index + 3].y = atlas_right_bottom[tex_index].y;

        UVs[start_index + 0].y = atlas_right_bottom[tex_index].y;
        UVs[start_index + 1].y = atlas_left_top[tex_index].y;

				quadIndex++;
			}
    }

    /// <summary>
    /// Axis-aligned centred quad that ignores the atlas and maps the full 0..1 texture range, so it
    /// takes no tex_index.
    /// </summary>
    public void DrawQuadFull(Vector2 position, Vector2 scale, Color c)
    {
			if (quadIndex < numTotalQuads)
			{				
				int start_index = quadIndex * 4;
				
        vertices[start_index + 0].x = position.x - scale.x;
        vertices[start_index + 1].x = position.x - scale.x;
        vertices[start_index + 2].x = position.x + scale.x;
        vertices[start_index + 3].x = position.x + scale.x;

        vertices[start_index + 0].y = -position.y - scale.y;
        vertices[start_index + 1].y = -position.y + scale.y;
        vertices[start_index + 2].y = -position.y + scale.y;
        vertices[start_index + 3].y = -position.y - scale.y;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        // These UVs follow the same vertex order as the atlas methods. Vertex 1, the upper left in
        // mesh space, gets (0,1), and vertex 3, the lower right, gets (1,0).
        UVs[start_index+0] = new Vector2(0f, 0f);
        UVs[start_index+1] = new Vector2(0f, 1f);
        UVs[start_index+2] = new Vector2(1f, 1f);
        UVs[start_index+3] = new Vector2(1f, 0f);

				quadIndex++;
			}
    }

    /// <summary>
    /// Rotated form of DrawQuadFull: it uses DrawQuadRotated's corner formula with the fixed 0..1
    /// UVs.
    /// </summary>
    public void DrawQuadFullRotated(Vector2 position, Vector2 scale, float rotation, Color c)
    {
			if (quadIndex < numTotalQuads)
			{
				float sine = Mathf.Sin(rotation);
				float cosine = Mathf.Cos(rotation);
					
				int start_index = quadIndex * 4;
				
        vertices[start_index + 0].x = position.x - cosine * scale.x - sine * scale.y;
        vertices[start_index + 1].x = position.x - cosine * scale.x + sine * scale.y;
        vertices[start_index + 2].x = position.x + cosine * scale.x + sine * scale.y;
        vertices[start_index + 3].x = position.x + cosine * scale.x - sine * scale.y;

	      vertices[start_index + 0].y = -position.y - cosine * scale.y + sine * scale.x;
	      vertices[start_index + 1].y = -position.y + cosine * scale.y + sine * scale.x;
	      vertices[start_index + 2].y = -position.y + cosine * scale.y - sine * scale.x;
	      vertices[start_index + 3].y = -position.y - cosine * scale.y - sine * scale.x;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        UVs[start_index+0] = new Vector2(0f, 0f);
        UVs[start_index+1] = new Vector2(0f, 1f);
        UVs[start_index+2] = new Vector2(1f, 1f);
        UVs[start_index+3] = new Vector2(1f, 0f);

				quadIndex++;
			}
    }

    /// <summary>
    /// Centred quad with half-width w, half-height h and an alpha a that overrides c's. Unlike
    /// DrawSpriteUI it does not multiply by atlas_sprite_size, so w and h are final mesh units.
    /// </summary>
    public void DrawQuadUI(Vector2 position, float w, float h, Color c, float a, int tex_index)
    {
			if (quadIndex < numTotalQuads)
			{				
        // Here the alpha is set only when the quad will be written. It changes this call's copy of
        // c, not the caller's colour.
        c.a = a;
				
				int start_index = quadIndex * 4;
				
        vertices[start_index + 0].x = position.x - w;
        vertices[start_index + 1].x = position.x - w;
        vertices[start_index + 2].x = position.x + w;
        vertices[start_index + 3].x = position.x + w;

        vertices[start_index + 0].y = -position.y - h;
        vertices[start_index + 1].y = -position.y + h;
        vertices[start_index + 2].y = -position.y + h;
        vertices[start_index + 3].y = -position.y - h;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        UVs[start_index].x = atlas_left_top[tex_index].x;
        UVs[start_index + 1].x = atlas_left_top[tex_index].x;
        UVs[start_index + 2].x = atlas_right_bottom[tex_index].x;
        UVs[start_index + 3].x = atlas_right_bottom[tex_index].x;

        UVs[start_index + 2].y = atlas_left_top[tex_index].y;
        UVs[start_index + 3].y = atlas_right_bottom[tex_index].y;

        UVs[start_index + 0].y = atlas_right_bottom[tex_index].y;
        UVs[start_index + 1].y = atlas_left_top[tex_index].y;

				quadIndex++;
			}
    }

    /// <summary>
    /// Rotated form of DrawQuadUI. It keeps the unscaled half-extents w and h and the alpha
    /// override, and rotates about the centre clockwise in mesh space.
    /// </summary>
    public void DrawQuadUIRotated(Vector2 position, float w, float h, float rotation, Color c, float a, int tex_index)
    {
			if (quadIndex < numTotalQuads)
			{				
				float sine = Mathf.Sin(rotation);
				float cosine = Mathf.Cos(rotation);
        c.a = a;

				int start_index = quadIndex * 4;
				
        vertices[start_index + 0].x = position.x - cosine * w - sine * h;
        vertices[start_index + 1].x = position.x - cosine * w + sine * h;
        vertices[start_index + 2].x = position.x + cosine * w + sine * h;
        vertices[start_index + 3].x = position.x + cosine * w - sine * h;

        vertices[start_index + 0].y = -position.y - cosine * h + sine * w;
        vertices[start_index + 1].y = -position.y + cosine * h + sine * w;
	      vertices[start_index + 2].y = -position.y + cosine * h - sine * w;
	      vertices[start_index + 3].y = -position.y - cosine * h - sine * w;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        UVs[start_index].x = atlas_left_top[tex_index].x;
        UVs[start_index + 1].x = atlas_left_top[tex_index].x;
        UVs[start_index + 2].x = atlas_right_bottom[tex_index].x;
        UVs[start_index + 3].x = atlas_right_bottom[tex_index].x;

        UVs[start_index + 2].y = atlas_left_top[tex_index].y;
        UVs[start_index + 3].y = atlas_right_bottom[tex_index].y;

        UVs[start_index + 0].y = atlas_right_bottom[tex_index].y;
        UVs[start_index + 1].y = atlas_left_top[tex_index].y;

				quadIndex++;
			}
    }

    /// <summary>
    /// Same geometry as DrawQuadUIRotated, but the v coordinates are swapped top to bottom, so the
    /// atlas cell shows mirrored along the quad's local height.
    /// </summary>
    public void DrawQuadUIRotatedFlip(Vector2 position, float w, float h, float rotation, Color c, float a, int tex_index)
    {
			if (quadIndex < numTotalQuads)
			{				
				float sine = Mathf.Sin(rotation);
				float cosine = Mathf.Cos(rotation);
        c.a = a;

				int start_index = quadIndex * 4;
				
        vertices[start_index + 0].x = position.x - cosine * w - sine * h;
        vertices[start_index + 1].x = position.x - cosine * w + sine * h;
        vertices[start_index + 2].x = position.x + cosine * w + sine * h;
        vertices[start_index + 3].x = position.x + cosine * w - sine * h;

        vertices[start_index + 0].y = -position.y - cosine * h + sine * w;
        vertices[start_index + 1].y = -position.y + cosine * h + sine * w;
	      vertices[start_index + 2].y = -position.y + cosine * h - sine * w;
	      vertices[start_index + 3].y = -position.y - cosine * h - sine * w;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        UVs[start_index].x = atlas_left_top[tex_index].x;
        UVs[start_index + 1].x = atlas_left_top[tex_index].x;
        UVs[start_index + 2].x = atlas_right_bottom[tex_index].x;
        UVs[start_index + 3].x = atlas_right_bottom[tex_index].x;

        // Vertices 0 and 3 take atlas_left_top.y here and vertices 1 and 2 take
        // atlas_right_bottom.y, the reverse of the usual layout. The u values are unchanged.
        UVs[start_index + 0].y = atlas_left_top[tex_index].y;
        UVs[start_index + 1].y = atlas_right_bottom[tex_index].y;

        UVs[start_index + 2].y = atlas_right_bottom[tex_index].y;
        UVs[start_index + 3].y = atlas_left_top[tex_index].y;

				quadIndex++;
			}
    }

    /// <summary>
    /// Draws a horizontal bar from three quads: a left cap of width w ending at position.x, a
    /// middle piece of width middle, and a right cap of width w, all with half-height h. The caps
    /// show the left and right halves of the atlas cell, and the middle stretches the cell's centre
    /// column. Example: position.x 0, w 4 and middle 10 give pieces at x −4..0, 0..10 and 10..14.
    /// </summary>
    public void DrawBarHorizontal(Vector2 position, float w, float h, float middle, Color c, int tex_index)
    {
			// Three quads are written, so slot quadIndex+2 must exist. With fewer than three free
			// slots, nothing is drawn at all rather than part of the bar.
			if (quadIndex < numTotalQuads-2)
			{
				int start_index = quadIndex * 4;
				
        vertices[start_index + 0].x = position.x - w;
        vertices[start_index + 1].x = position.x - w;
        vertices[start_index + 2].x = position.x;
        vertices[start_index + 3].x = position.x;

        vertices[start_index + 0].y = -position.y - h;
        vertices[start_index + 1].y = -position.y + h;
        vertices[start_index + 2].y = -position.y + h;
        vertices[start_index + 3].y = -position.y - h;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        UVs[start_index].x = atlas_left_top[tex_index].x;
        UVs[start_index + 1].x = atlas_left_top[tex_index].x;

        // The left cap's right edge samples the cell's horizontal midpoint. For example, a left u
        // of 0.25 and a right u of 0.5 give 0.375.
        UVs[start_index + 3].x = UVs[start_index + 2].x = (atlas_left_top[tex_index].x+atlas_right_bottom[tex_index].x)*0.5f;

        UVs[start_index + 2].y = atlas_left_top[tex_index].y;
        UVs[start_index + 3].y = atlas_right_bottom[tex_index].y;

        UVs[start_index + 0].y = atlas_right_bottom[tex_index].y;
        UVs[start_index + 1].y = atlas_left_top[tex_index].y;

				quadIndex++;

				// start_index is recomputed after each increment, so the next piece goes into the
				// following quad slot.
				start_index = quadIndex * 4;

        vertices[start_index + 0].x = position.x;
        vertices[start_index + 1].x = position.x;
        vertices[start_index + 2].x = position.x + middle;
        vertices[start_index + 3].x = position.x + middle;

        vertices[start_index + 0].y = -position.y - h;
        vertices[start_index + 1].y = -position.y + h;
        vertices[start_index + 2].y = -position.y + h;
        vertices[start_index + 3].y = -position.y - h;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        // All four u values sit on the cell's centre column, so this piece stretches that one
        // column across its width middle.
        UVs[start_index + 3].x = UVs[start_index + 2].x = UVs[start_index + 1].x = UVs[start_index].x = (atlas_left_top[tex_index].x + atlas_right_bottom[tex_index].x) * 0.5f;

        UVs[start_index + 2].y = atlas_left_top[tex_index].y;
        UVs[start_index + 3].y = atlas_right_bottom[tex_index].y;

        UVs[start_index + 0].y = atlas_right_bottom[tex_index].y;
        UVs[start_index + 1].y = atlas_left_top[tex_index].y;

				quadIndex++;

				start_index = quadIndex * 4;

        vertices[start_index + 0].x = position.x + middle;
        vertices[start_index + 1].x = position.x + middle;
        vertices[start_index + 2].x = position.x + middle + w;
        vertices[start_index + 3].x = position.x + middle + w;

        vertices[start_index + 0].y = -position.y - h;
        vertices[start_index + 1].y = -position.y + h;
        vertices[start_index + 2].y = -position.y + h;
        vertices[start_index + 3].y = -position.y - h;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        // The right cap starts at the same centre u where the middle piece ends and runs to the
        // cell's right edge, so the u values match where the pieces touch.
        UVs[start_index].x = UVs[start_index + 1].x = (atlas_left_top[tex_index].x + atlas_right_bottom[tex_index].x) * 0.5f;

        UVs[start_index + 2].x = atlas_right_bottom[tex_index].x;
        UVs[start_index + 3].x = atlas_right_bottom[tex_index].x;

        UVs[start_index + 2].y = atlas_left_top[tex_index].y;
        UVs[start_index + 3].y = atlas_right_bottom[tex_index].y;

        UVs[start_index + 0].y = atlas_right_bottom[tex_index].y;
        UVs[start_index + 1].y = atlas_left_top[tex_index].y;

				quadIndex++;
			}
    }

    /// <summary>
    /// Draws a vertical bar from three quads, all spanning x ±scale.x: a bottom cap of height
    /// scale.y just below -position.y, a middle of height height above it, and a top cap of height
    /// scale.y. Example: position.y 0, scale.y 2 and height 10 give pieces at y −2..0, 0..10 and
    /// 10..12 in mesh space. Here scale.y is the cap's full height, not a half-extent.
    /// </summary>
    public void DrawBarVertical(Vector2 position, Vector2 scale, float height, Color c, int tex_index)
    {
			// Needs three free slots, the same check as DrawBarHorizontal.
			if (quadIndex < numTotalQuads-2)
			{
				int start_index = quadIndex * 4;
				
        vertices[start_index + 0].x = position.x - scale.x;
        vertices[start_index + 1].x = position.x - scale.x;
        vertices[start_index + 2].x = position.x + scale.x;
        vertices[start_index + 3].x = position.x + scale.x;

        vertices[start_index + 0].y = -position.y - scale.y;
        vertices[start_index + 1].y = -position.y;
        vertices[start_index + 2].y = -position.y;
        vertices[start_index + 3].y = -position.y - scale.y;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        UVs[start_index].x = atlas_left_top[tex_index].x;
        UVs[start_index + 1].x = atlas_left_top[tex_index].x;
        UVs[start_index + 2].x = atlas_right_bottom[tex_index].x;
        UVs[start_index + 3].x = atlas_right_bottom[tex_index].x;

        // The bottom cap maps v from atlas_right_bottom.y at its lower edge to the cell's vertical
        // midpoint at its upper edge.
        UVs[start_index + 2].y = (atlas_left_top[tex_index].y + atlas_right_bottom[tex_index].y) * 0.5f;
        UVs[start_index + 3].y = atlas_right_bottom[tex_index].y;

        UVs[start_index + 0].y = atlas_right_bottom[tex_index].y;
        UVs[start_index + 1].y = UVs[start_index + 2].y;

				quadIndex++;

				start_index = quadIndex * 4;

        vertices[start_index + 0].x = position.x - scale.x;
        vertices[start_index + 1].x = position.x - scale.x;
        vertices[start_index + 2].x = position.x + scale.x;
        vertices[start_index + 3].x = position.x + scale.x;

        vertices[start_index + 0].y = -position.y;
        vertices[start_index + 1].y = -position.y + height;
        vertices[start_index + 2].y = -position.y + height;
        vertices[start_index + 3].y = -position.y;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        UVs[start_index].x = atlas_left_top[tex_index].x;
        UVs[start_index + 1].x = atlas_left_top[tex_index].x;
        UVs[start_index + 2].x = atlas_right_bottom[tex_index].x;
        UVs[start_index + 3].x = atlas_right_bottom[tex_index].x;

        // All four v values equal the midpoint, so the middle piece stretches one row of the cell
        // over its height.
        UVs[start_index + 2].y = (atlas_left_top[tex_index].y + atlas_right_bottom[tex_index].y) * 0.5f;
        UVs[start_index + 3].y = UVs[start_index + 2].y;

        UVs[start_index].y = UVs[start_index + 2].y;
        UVs[start_index + 1].y = UVs[start_index + 2].y;

				quadIndex++;

				start_index = quadIndex * 4;

        vertices[start_index + 0].x = position.x - scale.x;
        vertices[start_index + 1].x = position.x - scale.x;
        vertices[start_index + 2].x = position.x + scale.x;
        vertices[start_index + 3].x = position.x + scale.x;

        vertices[start_index + 0].y = -position.y + height;
        vertices[start_index + 1].y = -position.y + height + scale.y;
        vertices[start_index + 2].y = -position.y + height + scale.y;
        vertices[start_index + 3].y = -position.y + height;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        UVs[start_index].x = atlas_left_top[tex_index].x;
        UVs[start_index + 1].x = atlas_left_top[tex_index].x;
        UVs[start_index + 2].x = atlas_right_bottom[tex_index].x;
        UVs[start_index + 3].x = atlas_right_bottom[tex_index].x;

        // The top cap runs from the midpoint at its lower edge to atlas_left_top.y at its upper
        // edge, so its v matches the middle piece where they touch.
        UVs[start_index + 2].y = atlas_left_top[tex_index].y;
        UVs[start_index + 3].y = (atlas_left_top[tex_index].y + atlas_right_bottom[tex_index].y) * 0.5f;

        UVs[start_index].y = UVs[start_index + 3].y;
        UVs[start_index + 1].y = atlas_left_top[tex_index].y;

				quadIndex++;
			}
    }

    /// <summary>
    /// Rotated centred quad with one local edge faded to zero alpha, chosen by dir. 0 zeroes
    /// vertices 0 and 1 (the left edge), 1 zeroes 1 and 2 (the top), 2 zeroes 2 and 3 (the right),
    /// and 3 zeroes 3 and 0 (the bottom). Edges are named in the quad's unrotated mesh space.
    /// </summary>
    public void DrawQuadRotatedFaded(Vector2 position, Vector2 scale, float rotation, Color c, int tex_index, int dir)
    {
			if (quadIndex < numTotalQuads)
			{
				float sine = Mathf.Sin(rotation);
				float cosine = Mathf.Cos(rotation);
					
				int start_index = quadIndex * 4;
				
        vertices[start_index + 0].x = position.x - cosine * scale.x - sine * scale.y;
        vertices[start_index + 1].x = position.x - cosine * scale.x + sine * scale.y;
        vertices[start_index + 2].x = position.x + cosine * scale.x + sine * scale.y;
        vertices[start_index + 3].x = position.x + cosine * scale.x - sine * scale.y;

	      vertices[start_index + 0].y = -position.y - cosine * scale.y + sine * scale.x;
	      vertices[start_index + 1].y = -position.y + cosine * scale.y + sine * scale.x;
	      vertices[start_index + 2].y = -position.y + cosine * scale.y - sine * scale.x;
	      vertices[start_index + 3].y = -position.y - cosine * scale.y - sine * scale.x;

        vertices[start_index + 0].z = vertices[start_index + 1].z = vertices[start_index + 2].z = vertices[start_index + 3].z = z_offset;

        colors[start_index + 0] = c;
        colors[start_index + 1] = c;
        colors[start_index + 2] = c;
        colors[start_index + 3] = c;

        // A dir outside 0..3 matches no case, so all four vertices keep c's alpha and the quad is
        // drawn with no fade.
        switch(dir)
        {
          case 0:
            colors[start_index + 0].a = colors[start_index + 1].a = 0;
            break;
          case 1:
            colors[start_index + 1].a = colors[start_index + 2].a = 0;
            break;
          case 2:
            colors[start_index + 2].a = colors[start_index + 3].a = 0;
            break;
          case 3:
            colors[start_index + 3].a = colors[start_index + 0].a = 0;
            break;
        }

        // With the usual atlas layout, each fade direction is tied to one side of the cell. For
        // example, dir 0 fades the side that shows the cell's left x.
        UVs[start_index].x = atlas_left_top[tex_index].x;
        UVs[start_index + 1].x = atlas_left_top[tex_index].x;
        UVs[start_index + 2].x = atlas_right_bottom[tex_index].x;
        UVs[start_index + 3].x = atlas_right_bottom[tex_index].x;

        UVs[start_index + 2].y = atlas_left_top[tex_index].y;
        UVs[start_index + 3].y = atlas_right_bottom[tex_index].y;

        UVs[start_index + 0].y = atlas_right_bottom[tex_index].y;
        UVs[start_index + 1].y = atlas_left_top[tex_index].y;

				quadIndex++;
			}
    }
  }
}
