using System;
using UnityEngine;

namespace Ralvelia
{
	//--------------------------------------------------------------------------
	// Cell class
	//
	// the entities filed into one square of the grid this frame
	//
	public class Cell
	{
		public int num_objs;
		public EntityType[] object_types = new EntityType[CellManager.MAX_CELL_OBJECTS];
		public int[] object_nums = new int[CellManager.MAX_CELL_OBJECTS];
	}

	//--------------------------------------------------------------------------
	// CellManager class
	//
	// a grid over the largest arena, refilled every frame, so neighbours are found
	// without testing every pair
	//
	public class CellManager
	{
		/// <summary>
		/// At least the largest contact distance Enemy.PushEnemies tests (two shells, 50 + 50).
		/// </summary>
		public const float CELL_SIZE = 100f;
		public const int MAX_CELL_OBJECTS = 32;

		/// <summary>
		/// One ring of border cells around the arena cells is never filled, so the 3x3 scan of
		/// an inner cell stays inside the array.
		/// </summary>
		static readonly int CELLS_X = (int)Math.Ceiling(RGame.ARENA_MAX_WIDTH / CELL_SIZE) + 2;
		static readonly int CELLS_Y = (int)Math.Ceiling(RGame.ARENA_MAX_HEIGHT / CELL_SIZE) + 2;

		public Cell[] cells;
		/// <summary>
		/// A cell and its 8 neighbours, as offsets of the cell index.
		/// </summary>
		public int[] cell_offset;

		public CellManager(RGame g)
		{
			cells = new Cell[CELLS_X * CELLS_Y];
			for (int i = 0; i < cells.Length; i++)
			{
				cells[i] = new Cell();
			}

			cell_offset = new int[9];
			int n = 0;
			for (int y = -1; y <= 1; y++)
			{
				for (int x = -1; x <= 1; x++)
				{
					cell_offset[n] = y * CELLS_X + x;
					n++;
				}
			}
		}

		public void ResetCells()
		{
			for (int i = 0; i < cells.Length; i++)
			{
				cells[i].num_objs = 0;
			}
		}

		/// <summary>
		/// Files an entity into the inner cell under pos (positions off the grid are clamped to
		/// its edge) and returns the cell index. A full cell ignores the entity.
		/// </summary>
		public int AddToCell(Vector2 pos, EntityType t, int num)
		{
			int x = Math.Min(Math.Max((int)(pos.x / CELL_SIZE) + 1, 1), CELLS_X - 2);
			int y = Math.Min(Math.Max((int)(pos.y / CELL_SIZE) + 1, 1), CELLS_Y - 2);
			int c = y * CELLS_X + x;
			Cell cl = cells[c];
			if (cl.num_objs < MAX_CELL_OBJECTS)
			{
				cl.object_types[cl.num_objs] = t;
				cl.object_nums[cl.num_objs] = num;
				cl.num_objs++;
			}
			return c;
		}
	}
}
