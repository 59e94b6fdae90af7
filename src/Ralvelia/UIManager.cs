using UnityEngine;

namespace Ralvelia
{
	//--------------------------------------------------------------------------
	// UIManager class
	//
	// holds a pool of ui elements, updates them and draws them in sort order
	//
	public class UIManager
	{
		/// <summary>
		/// All elements are allocated up front and reused; when every slot is live the next one in
		/// turn is overwritten.
		/// </summary>
		public static int MAX_UI_ELEMENTS = 64;
		public int num_elements = 0;
		public int next_element = 0;
		public int index;

		public UIElement[] ui_element;
		int[] draw_order;

		public RGame game;

		//
		// constructor
		//
		public UIManager( RGame g )
		{
			game = g;

			ui_element = new UIElement[MAX_UI_ELEMENTS];
			draw_order = new int[MAX_UI_ELEMENTS];

			for ( int i=0; i<MAX_UI_ELEMENTS; i++ )
			{
				ui_element[i] = new UIElement(game);
			}
		}

		//
		// i is this manager's slot in game.ui_manager, the owner of its elements
		//
		public void Initialize( int i )
		{
			index = i;
			num_elements = 0;
			next_element = 0;
		}

		//
		// create a new element, returns its slot
		//
		public int CreateUIElement( Vector2 pos, int sort, UIElementType t )
		{
			int i = NextSlot();
			ui_element[i].Create( pos, i, sort, t, index );
			return i;
		}

		public int CreateUIElement( Vector2 pos, int sort, UIElementType t, string s1 )
		{
			int i = NextSlot();
			ui_element[i].Create( pos, i, sort, t, index, s1 );
			return i;
		}

		public int CreateUIElement( Vector2 pos, int sort, UIElementType t, string s1, string s2 )
		{
			int i = NextSlot();
			ui_element[i].Create( pos, i, sort, t, index, s1, s2 );
			return i;
		}

		public int CreateUIElement( Vector2 pos, int sort, UIElementType t, string s1, string s2, string s3 )
		{
			int i = NextSlot();
			ui_element[i].Create( pos, i, sort, t, index, s1, s2, s3 );
			return i;
		}

		//
		// a dead slot from next_element on, or the next live one in turn when full
		//
		int NextSlot()
		{
			int slot = next_element;
			for ( int i=0; i<MAX_UI_ELEMENTS; i++ )
			{
				int k = ( next_element + i ) % MAX_UI_ELEMENTS;
				if ( !ui_element[k].alive )
				{
					slot = k;
					num_elements++;
					break;
				}
			}
			next_element = ( slot + 1 ) % MAX_UI_ELEMENTS;
			return slot;
		}

		//
		// update all live elements, they fade and die by themselves
		//
		public void Update( bool b )
		{
			for ( int i=0; i<MAX_UI_ELEMENTS; i++ )
			{
				if ( ui_element[i].alive )
				{
					ui_element[i].Update();
				}
			}
		}

		//
		// draw the live elements in ascending sort
		//
		public void Draw()
		{
			int n = 0;
			for ( int i=0; i<MAX_UI_ELEMENTS; i++ )
			{
				if ( ui_element[i].alive )
				{
					int j = n;
					while ( j > 0 && ui_element[draw_order[j-1]].sort > ui_element[i].sort )
					{
						draw_order[j] = draw_order[j-1];
						j--;
					}
					draw_order[j] = i;
					n++;
				}
			}

			for ( int j=0; j<n; j++ )
			{
				ui_element[draw_order[j]].Draw();
			}
		}

		public void DestroyAll()
		{
			for ( int i=0; i<MAX_UI_ELEMENTS; i++ )
			{
				if ( ui_element[i].alive )
				{
					ui_element[i].FadeAndDie();
				}
			}
		}

		public void DestroyType( UIElementType t )
		{
			for ( int i=0; i<MAX_UI_ELEMENTS; i++ )
			{
				if ( ui_element[i].alive && ui_element[i].type == t )
				{
					ui_element[i].FadeAndDie();
				}
			}
		}

		//
		// a live element of type t that is not fading out
		//
		public bool TypeExists( UIElementType t )
		{
			for ( int i=0; i<MAX_UI_ELEMENTS; i++ )
			{
				if ( ui_element[i].alive && !ui_element[i].fade_die && ui_element[i].type == t )
				{
					return true;
				}
			}
			return false;
		}
	}
}//end namespace Ralvelia
