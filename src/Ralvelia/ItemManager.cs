/*
 * Holds a fixed pool of MAX_ITEMS Item objects, built once in the constructor and reused by
 * marking slots alive. CreateItem fills the slot at next_item, and FindNextItem then moves that
 * index to a free slot. Once the pool is full, FindNextItem moves it to a SPARK slot instead.
 * Update runs each live item and its collisions every frame.
 */
using UnityEngine;

namespace Ralvelia
{
	//--------------------------------------------------------------------------
	// ItemManager class
	//
	// contains and manages item and their functions
  //
	public class ItemManager
	{
		public static int MAX_ITEMS = 400;
		public int num_items = 0;
		/// <summary>
		/// Index used by the next CreateItem; FindNextItem keeps it on a free slot while the pool
		/// has room.
		/// </summary>
		public int next_item = 0;

    public Item[] item;




		public RGame game;

		//
		// constructor
		//
		public ItemManager( RGame g )
		{
      game = g;

      item = new Item[MAX_ITEMS];

			for ( int i=0; i<MAX_ITEMS; i++ )
			{
				item[i] = new Item(game);
			}
		}

    public void DestroyAll()
    {
      for ( int i=0; i<MAX_ITEMS; i++ )
      {
        if ( item[i].alive )
        {
          item[i].Destroy(-1);
        }
      }
      num_items = 0;
    }

    public void DestroyAllClear()
    {
      for ( int i=0; i<MAX_ITEMS; i++ )
      {
        item[i].alive = false;
      }
      num_items = 0;
    }

    public void DestroyType(ItemType it, int p)
    {
      for ( int i=0; i<MAX_ITEMS; i++ )
      {
        if ( item[i].alive && item[i].type == it )
        {
          item[i].Destroy(p);
        }
      }
    }

    //
    // create a new item
    //
    public int CreateItem( Vector2 pos, ItemType pt )
		{
			// The slot index is handed to the item and returned, so callers can refer to that item
			// later.
			item[next_item].Create( pos, next_item, pt );
			num_items = num_items + 1;
			int slot = next_item;
			FindNextItem();
      return slot;
    }

		//
		// update next manager index
		//
		public void FindNextItem()
		{
			if ( num_items < MAX_ITEMS )
			{
				// Scans forward from next_item, wrapping at MAX_ITEMS, for the first slot that is
				// not alive.
				for( int i=0; i<MAX_ITEMS; i++ )
				{
					if ( !item[(next_item+i)%MAX_ITEMS].alive )
					{
						next_item = (next_item+i)%MAX_ITEMS;
						break;
					}
				}
			}
			else
			{
				// With the pool full, it steps to the next SPARK slot, giving up after MAX_ITEMS
				// steps, so the next create replaces that item. num_items drops back by one
				// because a replacement adds no item.
				next_item = (next_item + 1)%MAX_ITEMS;
				int tries = 0;
				while( item[next_item].type != ItemType.SPARK && tries < MAX_ITEMS ) { next_item = (next_item + 1)%MAX_ITEMS; tries++; }
				num_items = num_items - 1;
			}
		}

		//
		// update all of the items
		//
		public void Update()
		{
      for ( int i=0; i<MAX_ITEMS; i++ )
      {
        if ( item[i].alive )
        {
          item[i].Update();
          // Border collision is skipped for items at rest.
          if ( item[i].speed > 0.001f )
          {
            item[i].CollideWithBorders(); 
          }

          //
          // do not collide black holes with player
          //
          if ( item[i].type != ItemType.BLACKHOLE )
          {
            item[i].CollideWithPlayers();
          }
        }
		  }
    }

    //
    // count how many powerups of ItemType it are currently active
    //
    public int CurrentPowerups( ItemType it )
    {
      for ( int i=0; i<MAX_ITEMS; i++ )
      {
        if ( item[i].alive )
        {
          if ( item[i].type == it )
          {
            // Returns 1 at the first live item of that type and 0 otherwise, so the result marks
            // presence, not a count.
            return 1;
          }
        }
      }

      return 0;
    }
  
	}
}//end namespace Ralvelia
