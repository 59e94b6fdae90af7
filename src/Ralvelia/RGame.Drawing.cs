/*
 * Builds each frame's geometry for a fixed sequence of render layers. StartDrawing points the
 * shared vertex, UV and color arrays at one layer and resets the quad counter, the Draw helpers
 * append four-vertex quads at quadIndex*4 until the layer's capacity is reached, and EndDrawing
 * hands the final count back to that layer. SetAtlas is shared state that selects which UV and
 * half-size tables DrawSpriteRotated reads, so it must be set before sprites are drawn.
 * InitAtlasUVs fills those tables and the font tables from pixel rectangles before any drawing
 * happens. Game positions have y growing downward, and the vertex writers negate y.
 */
using UnityEngine;

namespace Ralvelia{
	public partial class RGame{

		/// CLASS FUNCTIONS
		public void MenuDraw(){
			
			// start main layer
			StartDrawing(url_bg);
			// Menu frames put nothing in the first five layers, but each is still started and
			// ended, so each receives a quad count of zero.
			EndDrawing(url_bg);

			// start main layer
			StartDrawing(url_base);
			EndDrawing(url_base);

			// start add layer
			StartDrawing(url_add);
			EndDrawing(url_add);

			// start lit layer
			StartDrawing(url_base2);
			EndDrawing(url_base2);

			// draw lit decals
			StartDrawing(url_rr);
			EndDrawing(url_rr);

			// draw ui layer
			StartDrawing(url_top);
			// The atlas selection outlives this call, so every layer that draws sprites selects
			// its tables first.
			SetAtlas(false);
			DrawBG();
			DrawUITop();
			// The flash overlay is skipped once bg_flash has fallen to zero or below, and bg_flash
			// itself is the overlay's alpha.
			if(bg_flash > 0f){
				DrawBGFlash();
			}
			EndDrawing(url_top);
		}

		/// <summary>
		/// Layer order is fixed: background gradient, base sprites, additive glow, enemies,
		/// normal-map decals with the normal atlas, then UI with the base atlas restored. Within a
		/// layer, quads land in the buffer in call order.
		/// </summary>
		public void GameplayDraw(){

			// start main layer
			StartDrawing(url_bg);
			DrawBGGradient();
			EndDrawing(url_bg);

			// start main layer
			StartDrawing(url_base);
			SetAtlas(false);
			DrawBorders();
			DrawUIBack();
			DrawPlayer();
			DrawParticlesBG();
			DrawItems();
			DrawParticlesRings();
			DrawParticlesIce();
			EndDrawing(url_base);

			// start add layer
			StartDrawing(url_add);
			DrawParticlesHot();
			DrawPlayer3();
			EndDrawing(url_add);

			// start lit layer
			StartDrawing(url_base2);
			DrawEnemies();
			EndDrawing(url_base2);

			// draw lit decals
			StartDrawing(url_rr);
			// Only this layer's sprites read the normal atlas tables; the top layer switches back
			// to the base tables before drawing UI.
			SetAtlas(true);
			DrawNormalMaps();
			EndDrawing(url_rr);

			// draw ui layer
			StartDrawing(url_top);
			SetAtlas(false);
			DrawMouse();
			DrawUITop();
			if(bg_flash > 0f){
				DrawBGFlash();
			}
			EndDrawing(url_top);
		}

		/// <summary>
		/// Draws the aim cursor only while the mouse is in use. All three quads fade with player
		/// 0's alpha. pulse_out moves opacity between the dot and the ring in opposite directions:
		/// at 0 the dot is 0.2 and the ring 0.6 of that alpha, at 1 they become 0.6 and 0.2.
		/// </summary>
		public void DrawMouse(){
			if(using_mouse){
				float alpha = player_manager.player[0].alpha;
				DrawQuadUI(SCREEN_CENTER, aim_full, aim_full, C_blue5, alpha * (0.1f + pulse_out * 0.15f), 40);
				DrawQuadUI(SCREEN_CENTER + aim_pos, 8f, 8f, C_blue5, alpha * (0.2f + pulse_out * 0.4f), 44);
				DrawQuadUI(SCREEN_CENTER + aim_pos, 20f, 20f, C_blue5, alpha * (0.6f - pulse_out * 0.4f), 42);
			}
		}

		/// <summary>
		/// Each helper reuses the position, scale and rotation of its base-pass counterpart, so the
		/// normal-map sprite lines up with the colored one.
		/// </summary>
		public void DrawNormalMaps(){
			DrawParticlesIce2();
			DrawItems2();
			DrawEnemies2();
		}

		public void DrawBG(){
			DrawSpriteUI(SCREEN_CENTER, 8f, 8f, C_blue2h, 1f, 20);
			// The four 800-by-3 bars sit in pairs 354 and 363 units above and below screen center.
			// Their color moves toward C_blue3 as pulse_out rises, and Color.Lerp clamps the
			// factor to 0..1.
			Color color = Color.Lerp(C_blue2h, C_blue3, pulse_out);
			DrawQuadUI(SCREEN_CENTER - Vector2.up*354f, 800f, 3f, color, 0.4f, 35);
			DrawQuadUI(SCREEN_CENTER + Vector2.up*354f, 800f, 3f, color, 0.4f, 35);
			DrawQuadUI(SCREEN_CENTER - Vector2.up*363f, 800f, 3f, color, 0.4f, 35);
			DrawQuadUI(SCREEN_CENTER + Vector2.up*363f, 800f, 3f, color, 0.4f, 35);
		}

		public void DrawBGFlash(){
			// Both sprites take bg_flash directly as alpha, so lowering bg_flash fades the whole
			// overlay.
			DrawSpriteUI(SCREEN_CENTER, 16f, 16f, C_yellow5, bg_flash, 20);
			DrawSpriteUI(SCREEN_CENTER, 6f, 6f, C_yellow6, bg_flash, 20);
		}

		/// <summary>
		/// For each living player, writes an outer sprite (atlas entry 20, sized from scale2) and
		/// then an inner sprite (entry 21, sized from scale). As pulse_out goes from 0 to 1, the
		/// outer grows from 0.5 to 0.6 of scale2 and the inner shrinks from 0.45 to 0.38 of scale.
		/// Each color keeps its RGB but takes the player's alpha.
		/// </summary>
		private void DrawPlayer(){
			Color c;
			for(int i=0; i<player_manager.num_players; i++){
				if(player_manager.player[i].alive){
					c = player_manager.player[i].color0;
					c.a = player_manager.player[i].alpha;
					DrawSpriteRotated(player_manager.player[i].position, player_manager.player[i].scale2 * (1f/2f + pulse_out * 0.1f), player_manager.player[i].rotation, c, 20);
					c = player_manager.player[i].color;
					c.a = player_manager.player[i].alpha;
					DrawSpriteRotated(player_manager.player[i].position, player_manager.player[i].scale * (0.45f - pulse_out * 0.07f), player_manager.player[i].rotation, c, 21);
				}
			}
		}

		private void DrawPlayer3(){
			Color c;
			for(int i=0; i<player_manager.num_players; i++){
				if(player_manager.player[i].alive){
					// The hue follows the player's own pulse_out, moving at most halfway from
					// color3 to color2, while the size below follows the game-wide pulse_out.
					c = Color.Lerp(player_manager.player[i].color3, player_manager.player[i].color2, player_manager.player[i].pulse_out * 0.5f);
					c.a = player_manager.player[i].alpha;
					DrawSpriteRotated(player_manager.player[i].position, player_manager.player[i].scale2 * (0.4f + pulse_out * 0.05f), player_manager.player[i].rotation, c, 20);
					c = C_yellow7;
					c.a = player_manager.player[i].alpha;
					DrawSpriteRotated(player_manager.player[i].position, player_manager.player[i].scale2 * 0.3f, player_manager.player[i].rotation, c, 21);
				}
			}
		}

		/// <summary>
		/// Three separate passes over the sorter order put every bomb ring before every enemy body,
		/// and every body before every overlay, in the quad buffer. A single loop would interleave
		/// one enemy's parts with the next enemy's.
		/// </summary>
		private void DrawEnemies(){
			Color c;
			Enemy E;

			for(int i=0; i<enemy_manager.num_enemies; i++){
				E = enemy_manager.enemy[enemy_manager.sorter[i]];
				// Bomb rings grow with detonate: a detonate of 0.5 gives a scale of 0.7, and the
				// ring's alpha is a fifth of the enemy's.
				if(E.type == EnemyType.BOMB){
					c = C_blue2h;
					c.a = E.alpha * 0.2f;
					DrawSprite(E.position, Vector2.one * (1.4f * E.detonate), c, 40);
				}
			}

			for(int i=0; i<enemy_manager.num_enemies; i++){
				E = enemy_manager.enemy[enemy_manager.sorter[i]];
				c = E.color;
				// Alpha is capped at 1 whatever E.alpha holds.
				c.a = Mathf.Min(1f, E.alpha);
				// The body is 0.05 larger than the overlay drawn in the next pass, so it extends
				// past the overlay's edge.
				DrawSpriteRotated(E.position, E.scale + 0.05f*Vector2.one, E.rotation, c, E.texture_index);
			}

			for(int i=0; i<enemy_manager.num_enemies; i++){
				E = enemy_manager.enemy[enemy_manager.sorter[i]];
				c = E.color2;
				c.a = Mathf.Min(1f, E.alpha);
				DrawSpriteRotated(E.position, E.scale, E.rotation, c, E.texture_index2);
			}
		}

		/// <summary>
		/// Mirrors the overlay pass of DrawEnemies with texture_index3, so the normal sprite
		/// matches the overlay's position, scale and rotation.
		/// </summary>
		private void DrawEnemies2(){
			Color c = Color.white;
			Enemy E;
			for(int i=0; i<enemy_manager.num_enemies; i++){
				E = enemy_manager.enemy[enemy_manager.sorter[i]];
				c = E.color2;
				c.a = Mathf.Min(1f, E.alpha);
				DrawSpriteRotated(E.position, E.scale, E.rotation, c, E.texture_index3);
			}
		}

		/// <summary>
		/// Walks every slot of particle managers 0 and 5 and draws only live particles; the cost
		/// follows MAX_PARTICLES, not the number alive.
		/// </summary>
		private void DrawParticlesBG(){

			ParticleManager P;

			P = particle_manager[0];
			for(int i=0; i<P.MAX_PARTICLES; i++){
				if(P.particle[i].alive){
					DrawSpriteRotated(	P.particle[i].position,
										P.particle[i].scale,
										P.particle[i].rotation,
										P.particle[i].color,
										P.texture_index);
				}
			}
			
			P = particle_manager[5];
			for(int i=0; i<P.MAX_PARTICLES; i++){
				if(P.particle[i].alive){
					DrawSpriteRotated(	P.particle[i].position,
										P.particle[i].scale,
										P.particle[i].rotation,
										P.particle[i].color,
										P.texture_index);
				}
			}
		}

		private void DrawParticlesIce(){
			ParticleManager P;

			P = particle_manager[3];
			for(int i=0; i<P.MAX_PARTICLES; i++){
				if(P.particle[i].alive){
					// Ice particles animate by adding their frame to the manager's base index, so
					// a particle's frames must be consecutive atlas entries.
					DrawSpriteRotated(	P.particle[i].position,
										P.particle[i].scale,
										P.particle[i].rotation,
										P.particle[i].color,
										P.texture_index + P.particle[i].frame);
				}
			}

			P = particle_manager[7];
			for(int i=0; i<P.MAX_PARTICLES; i++){
				if(P.particle[i].alive){
					DrawSpriteRotated(	P.particle[i].position,
										P.particle[i].scale,
										P.particle[i].rotation,
										P.particle[i].color,
										P.texture_index);
				}
			}
		}

		private void DrawParticlesIce2(){
			ParticleManager P;

			P = particle_manager[3];
			for(int i=0; i<P.MAX_PARTICLES; i++){
				if(P.particle[i].alive){
					// Normal-atlas frames start at the fixed index 5 rather than the manager's
					// texture_index, offset by the same frame as the color pass.
					DrawSpriteRotated(	P.particle[i].position,
										P.particle[i].scale,
										P.particle[i].rotation,
										P.particle[i].color,
										5 + P.particle[i].frame);
				}
			}
		}

		private void DrawParticlesHot(){

			ParticleManager P = particle_manager[1];
			for(int i=0; i<P.MAX_PARTICLES; i++){
				if(P.particle[i].alive){
					DrawSpriteRotated(	P.particle[i].position,
										P.particle[i].scale,
										P.particle[i].rotation,
										P.particle[i].color,
										P.texture_index);
				}
			}

			// Manager 4's particles are drawn at twice their stored scale.
			P = particle_manager[4];
			for(int i=0; i<P.MAX_PARTICLES; i++){
				if(P.particle[i].alive){
					DrawSpriteRotated(	P.particle[i].position,
										P.particle[i].scale * 2f,
										P.particle[i].rotation,
										P.particle[i].color,
										P.texture_index);
				}
			}
		}

		/// <summary>
		/// Particle positions here are offsets from player 0, added at draw time, so the particles
		/// move with that player.
		/// </summary>
		private void DrawParticlesPlayer(){
			Vector2 pos = player_manager.player[0].position;
			ParticleManager P = particle_manager[6];
			for(int i=0; i<P.MAX_PARTICLES; i++){
				if(P.particle[i].alive){
					DrawSpriteRotated(	pos + P.particle[i].position,
										P.particle[i].scale,
										P.particle[i].rotation,
										P.particle[i].color,
										P.texture_index);
				}
			}
		}

		/// <summary>
		/// Manager 9 is written before manager 8.
		/// </summary>
		private void DrawParticlesRings(){

			ParticleManager P;
			P = particle_manager[9];
			for(int i=0; i<P.MAX_PARTICLES; i++){
				if(P.particle[i].alive){
					DrawSpriteRotated(	P.particle[i].position,
										P.particle[i].scale,
										P.particle[i].rotation,
										P.particle[i].color,
										P.texture_index);
				}
			}

			P = particle_manager[8];
			for(int i=0; i<P.MAX_PARTICLES; i++){
				if(P.particle[i].alive){
					DrawSpriteRotated(	P.particle[i].position,
										P.particle[i].scale,
										P.particle[i].rotation,
										P.particle[i].color,
										P.texture_index);
				}
			}
		}

		/// <summary>
		/// Two passes over every item slot: first a base sprite tinted between color4 and color3 by
		/// the item's pulse_out, then an overlay using scale2 and texture_index2.
		/// </summary>
		private void DrawItems(){
			Color c;
			Item I;
			for(int i=0; i<ItemManager.MAX_ITEMS; i++){
				if(item_manager.item[i].alive){
					I = item_manager.item[i];
					c = Color.Lerp(I.color4, I.color3, I.pulse_out);
					c.a = I.alpha;
					DrawSpriteRotated(I.position, I.scale, I.rotation, c, I.texture_index);
				}
			}
			for(int i=0; i<ItemManager.MAX_ITEMS; i++){
				if(item_manager.item[i].alive){
					I = item_manager.item[i];
					// rand_blend is indexed by slot modulo 20, so items in slots 7 and 27 get the
					// same blend; the table needs at least 20 entries.
					c = Color.Lerp(I.color2, I.color, rand_blend[i%20]);
					// A flickering item still writes its quad, with alpha 0, so it still uses
					// buffer space.
					c.a = I.flicker ? 0f : I.alpha;
					DrawSpriteRotated(I.position, I.scale2, I.rotation, c, I.texture_index2);
				}
			}
		}

		private void DrawItems2(){
			// A blackhole_num of -1 means there is no black hole; that test runs first so the item
			// array is never indexed with -1.
			if(blackhole_num>-1 && item_manager.item[blackhole_num].alive){
				Item I = item_manager.item[blackhole_num];
				Color color = Color.white;
				// Alpha blends 70% of the item's alpha with 30% of its pulse: an alpha of 1 and a
				// pulse_out of 0.5 give 0.85.
				color.a = I.alpha * 0.7f + I.pulse_out * 0.3f;
				DrawSpriteRotated(I.position, I.scale2, I.rotation, color, I.texture_index3);
			}
		}

		private void DrawUIBack(){
			// UI manager 0 draws into the base layer, ahead of the player, while managers 1 and 2
			// draw into the top layer.
			ui_manager[0].Draw();
		}

		private void DrawUITop(){
			ui_manager[1].Draw();
			ui_manager[2].Draw();
		}

		private void DrawBorders(){

		// borders
			// not back, not corners
			Color c = C_blue2h;
			// Each outer line runs from an arena edge out to 512 units from ARENA_CENTER on that
			// axis, along the center's row or column.
			DrawLineLR(c, arena_left, ARENA_CENTER.x-512f, ARENA_CENTER.y, LINE_THICKNESS);
			DrawLineLR(c, arena_right, ARENA_CENTER.x+512f, ARENA_CENTER.y, LINE_THICKNESS);
			DrawLineUD(c, ARENA_CENTER.x, arena_top, ARENA_CENTER.y-512f, LINE_THICKNESS);
			DrawLineUD(c, ARENA_CENTER.x, arena_bottom, ARENA_CENTER.y+512f, LINE_THICKNESS);

			// corners
			c = Color.Lerp(C_orange4, C_orange5, pulse_out);
			// Each corner sprite is centered one arena_corner inward from an arena corner. Because
			// y grows downward, adding arena_corner to top moves toward the center. Each corner
			// gets its own quarter turn.
			DrawCorner(c, arena_left+arena_corner*1f, arena_top+arena_corner*1f, arena_corner, DEGREES_270);
			DrawCorner(c, arena_right-arena_corner*1f, arena_top+arena_corner*1f, arena_corner, 0f);
			DrawCorner(c, arena_right-arena_corner*1f, arena_bottom-arena_corner*1f, arena_corner, DEGREES_90);
			DrawCorner(c, arena_left+arena_corner*1f, arena_bottom-arena_corner*1f, arena_corner, DEGREES_180);

			// back
			DrawLineUD(c, arena_left-4.5f, arena_bottom-arena_corner, arena_top+arena_corner, 9.5f);
			// Each side gets two 9.5-wide bands, centered 4.5 and 23.5 units outside the edge,
			// spanning the edge minus one arena_corner at each end.
			DrawLineUD(c, arena_left-23.5f, arena_bottom-arena_corner, arena_top+arena_corner, 9.5f);
			DrawLineUD(c, arena_right+4.5f, arena_bottom-arena_corner, arena_top+arena_corner, 9.5f);
			DrawLineUD(c, arena_right+23.5f, arena_bottom-arena_corner, arena_top+arena_corner, 9.5f);
			DrawLineLR(c, arena_left+arena_corner, arena_right-arena_corner, arena_top-4.5f, 9.5f);
			DrawLineLR(c, arena_left+arena_corner, arena_right-arena_corner, arena_top-23.5f, 9.5f);
			DrawLineLR(c, arena_left+arena_corner, arena_right-arena_corner, arena_bottom+4.5f, 9.5f);
			DrawLineLR(c, arena_left+arena_corner, arena_right-arena_corner, arena_bottom+23.5f, 9.5f);
		}

		private void DrawBGGradient(){
		// bg
			// grad should cover doors
			// A 2048 square quad is sized so the rotating gradient still covers the arena at any
			// angle.
			DrawQuadFullRotated(ARENA_CENTER, Vector2.one * 2048, bg_rot, C_blue2h);
		}

		private void DrawCorner(Color c, float x, float y, float s, float rotation){
			// s is divided by 128, so a 64-unit corner passes a scale of 0.5 for atlas entry 0.
			DrawSpriteCornerRotated(Vector2.right * x + Vector2.up * y, Vector2.one * (s/128f), rotation, c, 0);
		}

		/// <summary>
		/// Turns a horizontal segment into one sprite 33 centered at its midpoint, with length and
		/// thickness divided by 128; Abs lets x1 and x2 come in either order. Example: x1 100, x2
		/// 356, w 9.5 gives a center x of 228 and a scale of about (2, 0.074).
		/// </summary>
		private void DrawLineLR(Color c, float x1, float x2, float y, float w){
			Vector2 pos = Vector2.zero, scale = Vector2.zero;
			pos.x = (x1+x2)*0.5f;
			pos.y = y;
			scale.x = Mathf.Abs(x1-x2)/128f;
			scale.y = w/128f;
			DrawSprite(pos, scale, c, 33);
		}
		/// <summary>
		/// Same layout as DrawLineLR, written with sprite 35.
		/// </summary>
		private void DrawLineLRGradient(Color c, float x1, float x2, float y, float w){
			Vector2 pos = Vector2.zero, scale = Vector2.zero;
			pos.x = (x1+x2)*0.5f;
			pos.y = y;
			scale.x = Mathf.Abs(x1-x2)/128f;
			scale.y = w/128f;
			DrawSprite(pos, scale, c, 35);
		}
		/// <summary>
		/// Vertical counterpart of DrawLineLR: the midpoint is taken on y, the length goes to
		/// scale.y and the thickness to scale.x.
		/// </summary>
		private void DrawLineUD(Color c, float x, float y1, float y2, float w){
			Vector2 pos = Vector2.zero, scale = Vector2.zero;
			pos.y = (y1+y2)*0.5f;
			pos.x = x;
			scale.y = Mathf.Abs(y1-y2)/128f;
			scale.x = w/128f;
			DrawSprite(pos, scale, c, 33);
		}
		private void DrawLineUDGradient(Color c, float x, float y1, float y2, float w){
			Vector2 pos = Vector2.zero, scale = Vector2.zero;
			pos.y = (y1+y2)*0.5f;
			pos.x = x;
			scale.y = Mathf.Abs(y1-y2)/128f;
			scale.x = w/128f;
			DrawSprite(pos, scale, c, 34);
		}

		/// <summary>
		/// Must run before SetAtlas and before any sprite or text drawing, since it allocates the
		/// tables those read. Each pixel rectangle becomes UVs by dividing by the atlas size, with
		/// v flipped as 1 minus the ratio. The stored size is half the pixel size and is used as a
		/// half-extent. Example: on a 1024-square atlas, left 256, top 0, width 128, height 64 give
		/// left-top (0.25, 1), right-bottom (0.375, 0.9375) and size (64, 32).
		/// </summary>
		public void InitAtlasUVs(){

			InitAtlas();
			int length = atlas_coordinates.Length;
			atlas_left_top_b = new Vector2[length];
			atlas_right_bottom_b = new Vector2[length];
			atlas_sprite_size_b = new Vector2[length];

			// by index of tex coords
			for(int i=0; i<length; i++){
				// derived
				atlas_left_top_b[i].x = ((float)atlas_coordinates[i].left / atlas_width);
				atlas_left_top_b[i].y = 1f - ((float)atlas_coordinates[i].top / atlas_height);
				atlas_right_bottom_b[i].x = ((float)(atlas_coordinates[i].width + atlas_coordinates[i].left) / atlas_width);
				atlas_right_bottom_b[i].y = 1f - ((float)(atlas_coordinates[i].height + atlas_coordinates[i].top) / atlas_height);
				atlas_sprite_size_b[i].x = atlas_coordinates[i].width*0.5f;
				atlas_sprite_size_b[i].y = atlas_coordinates[i].height*0.5f;
			}


			// The normal atlas gets separate tables, built from its own dimensions and sized by
			// the length of atlas_coordinates_n.
			InitAtlasN();
			length = atlas_coordinates_n.Length;
			atlas_left_top_n = new Vector2[length];
			atlas_right_bottom_n = new Vector2[length];
			atlas_sprite_size_n = new Vector2[length];

			// by index of tex coords
			for(int i=0; i<length; i++){
				// derived
				atlas_left_top_n[i].x = ((float)atlas_coordinates_n[i].left / atlas_width_n);
				atlas_left_top_n[i].y = 1f - ((float)atlas_coordinates_n[i].top / atlas_height_n);
				atlas_right_bottom_n[i].x = ((float)(atlas_coordinates_n[i].width + atlas_coordinates_n[i].left) / atlas_width_n);
				atlas_right_bottom_n[i].y = 1f - ((float)(atlas_coordinates_n[i].height + atlas_coordinates_n[i].top) / atlas_height_n);
				atlas_sprite_size_n[i].x = atlas_coordinates_n[i].width*0.5f;
				atlas_sprite_size_n[i].y = atlas_coordinates_n[i].height*0.5f;
			}

			// InitTextUVs reads char_infos and the base atlas_coordinates, so it has to follow
			// both InitCharInfo and InitAtlas.
			InitCharInfo();
			InitTextUVs();
		}

		/// <summary>
		/// Swaps array references, not contents, so switching costs no copying and
		/// DrawSpriteRotated reads whichever tables were chosen last.
		/// </summary>
		public void SetAtlas(bool normal){
			if(normal){
				// set normal params
				atlas_left_top = atlas_left_top_n;
				atlas_right_bottom = atlas_right_bottom_n;
				atlas_sprite_size = atlas_sprite_size_n;
			}else{
				// set base params
				atlas_left_top = atlas_left_top_b;
				atlas_right_bottom = atlas_right_bottom_b;
				atlas_sprite_size = atlas_sprite_size_b;
			}
		}

		/// <summary>
		/// Entry i describes (char)i, so the tables are indexed by character code. Glyph rectangles
		/// in char_infos are relative to atlas entry 43, so that entry's left and top are added
		/// before dividing by the base atlas size. Metrics are divided by char_base so the
		/// draw-time scale argument sizes them.
		/// </summary>
		public void InitTextUVs(){
			text_left_top = new Vector2[NUM_TEXT_CHARS];
			text_right_bottom = new Vector2[NUM_TEXT_CHARS];
			text_width_height = new Vector2[NUM_TEXT_CHARS];
			text_offset = new Vector2[NUM_TEXT_CHARS];
			text_advance = new float[NUM_TEXT_CHARS];

			int tex_index = 43;
			int left = atlas_coordinates[tex_index].left;
			int top = atlas_coordinates[tex_index].top;
			char c = ' ';
			for(int i=0; i<NUM_TEXT_CHARS; i++){
				text_left_top[i].x = (left + char_infos[i].x) / (float)atlas_width;
				text_left_top[i].y = 1f - (top + char_infos[i].y) / (float)atlas_height;
				text_right_bottom[i].x = (left + char_infos[i].x + char_infos[i].width) / (float)atlas_width;
				text_right_bottom[i].y = 1f - (top + char_infos[i].y + char_infos[i].height) / (float)atlas_height;

				text_width_height[i].x = (float)char_infos[i].width / char_base;
				text_width_height[i].y = (float)char_infos[i].height / char_base;
				text_offset[i].x = (float)char_infos[i].xoffset / char_base;
				text_offset[i].y = (float)char_infos[i].yoffset / char_base;

				// slight alterations for poor alignment, font and char-specific
				c = (char)i;
				// Per-glyph offset tweaks in char_base units. A positive y offset moves a glyph
				// down on screen, which is why the descender letters such as 'g' get +0.225.
				switch(c){

					case 'g':
					case 'j':
					case 'p':
					case 'q':
					case 'y':
						text_offset[i].y += 0.225f;
						break;

					case '-':
						text_offset[i].y -= 0.325f;
						break;

					case '[':
					case ']':
					case '(':
					case ')':
						break;

					case 'U':
						text_offset[i].y += 0.04f;
						break;

					case '1':
						text_offset[i].x += 0.25f;
						break;

					case 'T':
						text_offset[i].x += 0.1f;
						break;

					case 'N':
						text_offset[i].x -= 0.07f;
						break;
				}

				// The advance is the pen step after each glyph, in char_base units; 'j' steps 0.08
				// further, and a space is fixed at 0.45 whatever the font's value.
				text_advance[i] = (float)char_infos[i].xadvance / char_base;
				// manual adjustment for paired letters, and spaces
				if(c == 'j'){
					text_advance[i] += 0.08f;
				}

				if(c == ' '){
					text_advance[i] = 0.45f;
				}
			}
		}

		/// <summary>
		/// Darkens every vertex written so far in the current layer and pushes it back in z,
		/// leaving alpha unchanged. Call it between StartDrawing and EndDrawing, after the quads to
		/// fade. Example: a fade of 0.5 halves RGB and adds 75 to z, while a fade of 1 changes
		/// nothing.
		/// </summary>
		public void FadeQuads(float fade){
			fade_vertex_count = quadIndex * 4;
			for(int i=0; i<fade_vertex_count; i++){
				colors[i].r *= fade;
				colors[i].g *= fade;
				colors[i].b *= fade;
				vertices[i].z += 150f *(1f - fade);
			}
		}

		/// <summary>
		/// The vertex, UV and color fields alias the layer's own arrays, so draw calls write
		/// straight into that layer. Each StartDrawing needs an EndDrawing on the same layer before
		/// the next StartDrawing, or that layer never receives its count.
		/// </summary>
		public void StartDrawing(UnityRenderLayer url){
			numTotalQuads = url.MXnumQuads;
			quadIndex = 0;
			vertices = url.MXvertices;
			UVs = url.MXUVs;
			colors = url.MXcolors;
		}

		public void EndDrawing(UnityRenderLayer url){
			// pass quad index
			url.EndDrawing(quadIndex);
		}  
 
		/// <summary>
		/// Lays glyphs out rightward from position.x. Each glyph quad spans 2*width*scale
		/// horizontally and is centered vertically on the negated pen y plus offset. Spaces, and
		/// glyphs that no longer fit the layer, still advance the pen, so later glyphs keep their
		/// place when quads are dropped.
		/// </summary>
		public void DrawStringAlignLeft(string s, Vector2 position, float scale, Color c){
			int index = 0;
			position.y -= STRING_OFFSET*scale;

			for(int i=0; i<s.Length; i++){
				// The byte cast keeps only the low 8 bits of the char code, so the index stays
				// below 256.
				index = (byte)s[i];

				// quad arrangement is
				// 3--2
				// |  |
				// 0--1
				if(s[i] != ' ' && quadIndex < numTotalQuads){
					// Vertices 0 and 1 take the left x and vertices 2 and 3 the right x; vertices
					// 1 and 2 take the larger render y, which receives the glyph's top v.
					int start_index = quadIndex*4;
					vertices[start_index].x = position.x + text_offset[index].x * scale;
					vertices[start_index+1].x = position.x + text_offset[index].x * scale;
					vertices[start_index+2].x = position.x + text_offset[index].x * scale + text_width_height[index].x * scale * 2f;
					vertices[start_index+3].x = position.x + text_offset[index].x * scale + text_width_height[index].x * scale * 2f;

					vertices[start_index].y = -1f *(
						position.y + text_offset[index].y * scale) - text_width_height[index].y * scale;
					vertices[start_index+1].y = -1f * (
						position.y + text_offset[index].y * scale) + text_width_height[index].y * scale;
					vertices[start_index+2].y = -1f * (
						position.y + text_offset[index].y * scale) + text_width_height[index].y * scale;
					vertices[start_index+3].y = -1f * (
						position.y + text_offset[index].y * scale) - text_width_height[index].y * scale;

					vertices[start_index].z = vertices[start_index+1].z = vertices[start_index+2].z = vertices[start_index+3].z = z_offset;
					colors[start_index] = colors[start_index+1] = colors[start_index+2] = colors[start_index+3] = c;

					UVs[start_index].x = text_left_top[index].x;
					UVs[start_index+1].x = text_left_top[index].x;
					UVs[start_index+2].x = text_right_bottom[index].x;
					UVs[start_index+3].x = text_right_bottom[index].x;

					UVs[start_index+2].y = text_left_top[index].y;
					UVs[start_index+3].y = text_right_bottom[index].y;
					UVs[start_index].y = text_right_bottom[index].y;
					UVs[start_index+1].y = text_left_top[index].y;

					quadIndex++;
				}
				position.x += text_advance[index] * scale * 2f;
			}
		}

		/// <summary>
		/// The first pass moves the pen left by the string's total advance, so the last glyph ends
		/// at the given x. Example: two glyphs with an advance of 0.5 at scale 10 start 20 units
		/// left.
		/// </summary>
		public void DrawStringAlignRight(string s, Vector2 position, float scale, Color c){
			int index = 0;
			position.y -= STRING_OFFSET * scale;
			
			for(int i=0; i<s.Length; i++){
				// The int cast keeps the full char code, so every character must be below
				// NUM_TEXT_CHARS.
				index = (int)s[i];
				position.x -= text_advance[index] * scale * 2f;
			}

			for(int i=0; i<s.Length; i++){
				index = (int)s[i];

				// quad arrangement is
				// 3--2
				// |  |
				// 0--1
				if(index != (int)' ' && quadIndex < numTotalQuads){
					int start_index = quadIndex*4;
					vertices[start_index].x = position.x + text_offset[index].x * scale;
					vertices[start_index+1].x = position.x + text_offset[index].x * scale;
					vertices[start_index+2].x = position.x + text_offset[index].x * scale + text_width_height[index].x * scale * 2f;
					vertices[start_index+3].x = position.x + text_offset[index].x * scale + text_width_height[index].x * scale * 2f;

					vertices[start_index].y = -1f *(
						position.y + text_offset[index].y * scale) - text_width_height[index].y * scale;
					vertices[start_index+1].y = -1f * (
						position.y + text_offset[index].y * scale) + text_width_height[index].y * scale;
					vertices[start_index+2].y = -1f * (
						position.y + text_offset[index].y * scale) + text_width_height[index].y * scale;
					vertices[start_index+3].y = -1f * (
						position.y + text_offset[index].y * scale) - text_width_height[index].y * scale;

					vertices[start_index].z = vertices[start_index+1].z = vertices[start_index+2].z = vertices[start_index+3].z = z_offset;
					colors[start_index] = colors[start_index+1] = colors[start_index+2] = colors[start_index+3] = c;

					UVs[start_index].x = text_left_top[index].x;
					UVs[start_index+1].x = text_left_top[index].x;
					UVs[start_index+2].x = text_right_bottom[index].x;
					UVs[start_index+3].x = text_right_bottom[index].x;

					UVs[start_index+2].y = text_left_top[index].y;
					UVs[start_index+3].y = text_right_bottom[index].y;
					UVs[start_index].y = text_right_bottom[index].y;
					UVs[start_index+1].y = text_left_top[index].y;

					quadIndex++;
				}
				position.x += text_advance[index] * scale * 2f;
			}
		}

		/// <summary>
		/// Backs up by half the total advance (advance*scale, without the factor of 2) and then
		/// lays out glyphs as the left version does; the same two glyphs start 10 units left.
		/// </summary>
		public void DrawStringAlignCenter(string s, Vector2 position, float scale, Color c){
			int index = 0;
			position.y -= STRING_OFFSET * scale;
			
			for(int i=0; i<s.Length; i++){
				index = (int)s[i];
				position.x -= text_advance[index] * scale;
			}

			for(int i=0; i<s.Length; i++){
				index = (int)s[i];

				// quad arrangement is
				// 3--2
				// |  |
				// 0--1
				if(index != (int)' ' && quadIndex < numTotalQuads){
					int start_index = quadIndex*4;
					vertices[start_index].x = position.x + text_offset[index].x * scale;
					vertices[start_index+1].x = position.x + text_offset[index].x * scale;
					vertices[start_index+2].x = position.x + text_offset[index].x * scale + text_width_height[index].x * scale * 2f;
					vertices[start_index+3].x = position.x + text_offset[index].x * scale + text_width_height[index].x * scale * 2f;

					vertices[start_index].y = -1f *(
						position.y + text_offset[index].y * scale) - text_width_height[index].y * scale;
					vertices[start_index+1].y = -1f * (
						position.y + text_offset[index].y * scale) + text_width_height[index].y * scale;
					vertices[start_index+2].y = -1f * (
						position.y + text_offset[index].y * scale) + text_width_height[index].y * scale;
					vertices[start_index+3].y = -1f * (
						position.y + text_offset[index].y * scale) - text_width_height[index].y * scale;

					vertices[start_index].z = vertices[start_index+1].z = vertices[start_index+2].z = vertices[start_index+3].z = z_offset;
					colors[start_index] = colors[start_index+1] = colors[start_index+2] = colors[start_index+3] = c;

					UVs[start_index].x = text_left_top[index].x;
					UVs[start_index+1].x = text_left_top[index].x;
					UVs[start_index+2].x = text_right_bottom[index].x;
					UVs[start_index+3].x = text_right_bottom[index].x;

					UVs[start_index+2].y = text_left_top[index].y;
					UVs[start_index+3].y = text_right_bottom[index].y;
					UVs[start_index].y = text_right_bottom[index].y;
					UVs[start_index+1].y = text_left_top[index].y;

					quadIndex++;
				}
				position.x += text_advance[index] * scale * 2f;
			}
		}

		/// <summary>
		/// scale multiplies the atlas entry's half-size, so a scale of (1,1) draws the sprite at
		/// its pixel size. Rotation is in radians, as Mathf.Sin and Cos expect. The corner offsets
		/// (±sx, ±sy) are rotated and added to the center, with y negated to move the y-down game
		/// position into render space. When the layer is full, nothing is written.
		/// </summary>
		public void DrawSpriteRotated(Vector2 position, Vector2 scale, float rotation, Color c, int tex_index){
			scale.x *= atlas_sprite_size[tex_index].x;
			scale.y *= atlas_sprite_size[tex_index].y;
			if(quadIndex < numTotalQuads){
				// probably much slower but more readable

				// reuse cos sin
				float sin = Mathf.Sin(rotation);
				float cos = Mathf.Cos(rotation);

				// single rotation loop
				int start_index = quadIndex * 4;
				vertices[start_index].x =		position.x - cos*scale.x - sin*scale.y;
				vertices[start_index + 1].x =	position.x - cos*scale.x + sin*scale.y;
				vertices[start_index + 2].x =	position.x + cos*scale.x + sin*scale.y;
				vertices[start_index + 3].x =	position.x + cos*scale.x - sin*scale.y;


				// At rotation 0 these reduce to corners at position.x ± scale.x and -position.y ±
				// scale.y, the same vertex layout the text quads use.
				vertices[start_index].y =		-position.y - cos*scale.y + sin*scale.x;
				vertices[start_index + 1].y =	-position.y + cos*scale.y + sin*scale.x;
				vertices[start_index + 2].y =	-position.y + cos*scale.y - sin*scale.x;
				vertices[start_index + 3].y =	-position.y - cos*scale.y - sin*scale.x;


				// Depth comes from the shared z_offset, so every quad drawn before it changes
				// shares one z.
				vertices[start_index].z = vertices[start_index+1].z = vertices[start_index+2].z = vertices[start_index+3].z = z_offset;
				colors[start_index] = colors[start_index+1] = colors[start_index+2] = colors[start_index+3] = c;

				UVs[start_index].x = atlas_left_top[tex_index].x;
				UVs[start_index+1].x = atlas_left_top[tex_index].x;
				UVs[start_index+2].x = atlas_right_bottom[tex_index].x;
				UVs[start_index+3].x = atlas_right_bottom[tex_index].x;

				UVs[start_index+2].y = atlas_left_top[tex_index].y;
				UVs[start_index+3].y = atlas_right_bottom[tex_index].y;

				UVs[start_index].y = atlas_right_bottom[tex_index].y;
				UVs[start_index+1].y = atlas_left_top[tex_index].y;

				quadIndex++;
			}
		}
	}
}
