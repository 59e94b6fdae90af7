using System;
using UnityEngine;

namespace Ralvelia
{
	//--------------------------------------------------------------------------
	// EnemyManager class
	//
	// contains and manages enemies and their functions
	//
	public class EnemyManager
	{
		/// <summary>
		/// The pool is fixed at this size; above the largest d_max_non_bombs (295) so bombs still
		/// find slots.
		/// </summary>
		public static int MAX_ENEMIES = 350;
		/// <summary>
		/// Live enemies counted by the last SortEnemies; sorter[0..num_enemies) are their indices.
		/// </summary>
		public int num_enemies = 0;

		public Enemy[] enemy;
		public int[] sorter;

		// A slot stays taken from CreateEnemy until a SortEnemies finds it dead, so an enemy that
		// dies during a frame (a shell spawning swarms from its Destroy) keeps its slot until then.
		bool[] taken;
		float[] sort_key;

		public RGame game;

		//
		// constructor
		//
		public EnemyManager(RGame g)
		{
			game = g;

			enemy = new Enemy[MAX_ENEMIES];
			sorter = new int[MAX_ENEMIES];
			taken = new bool[MAX_ENEMIES];
			sort_key = new float[MAX_ENEMIES];

			for (int i = 0; i < MAX_ENEMIES; i++)
			{
				enemy[i] = new Enemy(game);
			}
		}

		/// <summary>
		/// Only marks enemies dead, with no death effects.
		/// </summary>
		public void DestroyAll()
		{
			for (int i = 0; i < MAX_ENEMIES; i++)
			{
				enemy[i].alive = false;
				taken[i] = false;
			}
			num_enemies = 0;
		}

		/// <summary>
		/// Bursts every live enemy without counting kills.
		/// </summary>
		public void DestroyAllExplode()
		{
			for (int i = 0; i < MAX_ENEMIES; i++)
			{
				if (enemy[i].alive)
				{
					enemy[i].Destroy(false, true);
				}
			}
		}

		//
		// create a new enemy; refused when the pool is full, or for a non-bomb when
		// d_max_non_bombs of them live
		//
		public void CreateEnemy(Vector2 pos, float rot, EnemyType t)
		{
			if (t != EnemyType.BOMB)
			{
				int non_bombs = 0;
				for (int i = 0; i < MAX_ENEMIES; i++)
				{
					if (enemy[i].alive && enemy[i].type != EnemyType.BOMB)
					{
						non_bombs++;
					}
				}
				if (non_bombs >= game.d_max_non_bombs)
				{
					return;
				}
			}

			for (int i = 0; i < MAX_ENEMIES; i++)
			{
				if (!taken[i] && !enemy[i].alive)
				{
					taken[i] = true;
					enemy[i].Create(pos, i, rot, t);
					return;
				}
			}
		}

		//
		// update all of the enemies
		//
		public void Update()
		{
			game.cell_manager.ResetCells();
			for (int i = 0; i < MAX_ENEMIES; i++)
			{
				if (enemy[i].alive)
				{
					enemy[i].AddToCell();
				}
			}

			// Pushing needs every enemy filed first.
			for (int i = 0; i < MAX_ENEMIES; i++)
			{
				if (enemy[i].alive)
				{
					enemy[i].PushEnemies();
				}
			}

			for (int i = 0; i < MAX_ENEMIES; i++)
			{
				if (enemy[i].alive)
				{
					enemy[i].Update();
					if (enemy[i].alive && enemy[i].border_collide && enemy[i].CollideWithBorders())
					{
						enemy[i].CollideReaction();
					}
				}
			}
		}

		//
		// recount the live enemies and order them for drawing, top of the arena first
		//
		public void SortEnemies()
		{
			int n = 0;
			for (int i = 0; i < MAX_ENEMIES; i++)
			{
				if (enemy[i].alive)
				{
					sorter[n] = i;
					sort_key[n] = enemy[i].position.y;
					n++;
				}
				else
				{
					taken[i] = false;
				}
			}
			Array.Sort(sort_key, sorter, 0, n);
			num_enemies = n;
		}
	}
}
