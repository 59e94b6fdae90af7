using UnityEngine;

namespace Ralvelia
{
	//--------------------------------------------------------------------------
	// EntityBase class
	//
	// position and motion shared by players, enemies and items
	//
	public class EntityBase
	{
		public RGame game;

		public Vector2 position;
		public Vector2 movement;
		/// <summary>
		/// Unit vector of movement, or zero when standing still.
		/// </summary>
		public Vector2 direction;
		public float rotation;
		public float speed;
		public float size;
		public float max_speed;
		/// <summary>
		/// Fraction of movement lost each frame in UpdateMotionComplex.
		/// </summary>
		public float deceleration;

		public bool alive;
		public int entity_num;
		public EntityType entity_type;
		/// <summary>
		/// Index into game.cell_manager.cells, set by AddToCell.
		/// </summary>
		public int cell;

		public void AddMotion(Vector2 m)
		{
			movement += m;
		}

		public void AddMotionUpdate(Vector2 m)
		{
			movement += m;
			UpdateSpeed();
		}

		void UpdateSpeed()
		{
			speed = movement.magnitude;
			// A NaN movement would spread into the position, so it is reset.
			if (float.IsNaN(speed))
			{
				movement = Vector2.zero;
				speed = 0f;
			}
			if (speed > 0f)
			{
				direction = movement / speed;
			}
			else
			{
				direction = Vector2.zero;
			}
		}

		public void UpdateMotionSimple()
		{
			position += movement * RGame.FRAMETIME_RATIO;
		}

		public void UpdateMotionComplex()
		{
			movement *= 1f - deceleration;
			UpdateSpeed();
			if (speed > max_speed)
			{
				speed = max_speed;
				movement = direction * speed;
			}
			position += movement * RGame.FRAMETIME_RATIO;
		}

		/// <summary>
		/// Keeps the entity inside the arena and its rounded corners, inset by size, and removes
		/// the outward part of movement and direction. Returns true when a border was hit.
		/// </summary>
		public bool CollideWithBorders()
		{
			// The wall lies arena_corner beyond the arena inset by arena_corner: straight along its
			// sides and an arc round its corners, so it is measured from the nearest inset point.
			float c = game.arena_corner;
			Vector2 pivot = new Vector2(Mathf.Clamp(position.x, game.arena_left + c, game.arena_right - c), Mathf.Clamp(position.y, game.arena_top + c, game.arena_bottom - c));
			Vector2 out_dir = position - pivot;
			float reach = c - size;
			if (out_dir.sqrMagnitude <= reach * reach)
			{
				return false;
			}
			out_dir.Normalize();
			position = pivot + out_dir * reach;
			movement -= out_dir * Mathf.Max(0f, Vector2.Dot(movement, out_dir));
			direction -= out_dir * Mathf.Max(0f, Vector2.Dot(direction, out_dir));
			return true;
		}

		public void AddToCell()
		{
			cell = game.cell_manager.AddToCell(position, entity_type, entity_num);
		}

		public void Destroy()
		{
			alive = false;
		}
	}
}
