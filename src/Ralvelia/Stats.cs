using UnityEngine;

namespace Ralvelia
{
	//--------------------------------------------------------------------------
	// Stats class
	//
	// containing class for player progress and local scores
	//
	public class Stats
	{
    //
    // capped number of local scores
    //
    public const int MAX_LOCALS = 50;


    //
    // waves -- how far the player has unlocked
    //
    public int high_wave_unlocked;

    //
    // lifetime score
    //
    public long lifetime_score;
    

    //
    // local scores (MAX_LOCALS per scoreboard)
    //
    public long[] local_scores;
    /// <summary>
    /// Each array is split into SCOREBOARDS blocks of MAX_LOCALS entries, sorted from highest to
    /// lowest; a board's block starts at sb*MAX_LOCALS.
    /// </summary>
    public int[] local_extras;
    public string[] local_names;


    //
    // constructor
    //
    public Stats()
    {
      high_wave_unlocked = 0;
      lifetime_score = 0;

			local_scores = new long[ RGame.SCOREBOARDS*MAX_LOCALS ];
			local_extras = new int[ RGame.SCOREBOARDS*MAX_LOCALS ];
			local_names = new string[ RGame.SCOREBOARDS*MAX_LOCALS ];
			for (int i = 0; i < RGame.SCOREBOARDS*MAX_LOCALS; i++ )
			{
        local_scores[i] = 0;
        local_extras[i] = 0;
        local_names[i] = string.Empty;
			}
    }

    //
    // add score
    //
    public void AddToLifetimeScore( long score )
    {
      // The cap is checked before adding, so one last addition can take the total past the limit.
      if ( lifetime_score < 999999999999 )		// "999,999,999,999"
      {
        lifetime_score += score;
      }
    }

    //
    // new local score
    //
    public int AddLocalScore( long score, int combo, string name, int sb )
    {
      int sb_off = sb*MAX_LOCALS;
      for ( int i=0; i<MAX_LOCALS; i++ )
      {
        // Strictly greater, so a tie ranks below the existing entry, and a score of 0 never gets
        // in.
        if ( score > local_scores[i + sb_off] )
        {
          // Shifts the lower entries down by one; the entry in the last slot is dropped.
          for ( int s=MAX_LOCALS-1; s>i; s-- )
          {
            local_scores[s + sb_off] = local_scores[s + sb_off - 1];
            local_extras[s + sb_off] = local_extras[s + sb_off - 1];
            local_names[s + sb_off] = local_names[s + sb_off - 1];
          }
          local_scores[i + sb_off] = score;
          local_extras[i + sb_off] = combo;
          local_names[i + sb_off] = name;

          // Returns the rank, counted from 0, or -1 when the score did not make the board.
          return i;
        }
      }
      return -1;
    }

    //
    // best score of player
    //
    public long GetPlayerBestScore( string name, int sb )
    {
      int sb_off = sb*MAX_LOCALS;
      for ( int i=0; i<MAX_LOCALS; i++ )
      {
        // The first match is the best, because the board is sorted in descending order.
        if ( name == local_names[i + sb_off] )
        {
          return local_scores[i + sb_off];
        }
        // scan by ourselves and cap at this
        if ( local_scores[i + sb_off] == 0 )
        {
          return 0;
        }
      }

      return 0;
    }

    //
    // best wave of player
    //
    public int GetPlayerBestExtra( string name, int sb )
    {
      int sb_off = sb*MAX_LOCALS;
      int best_extra = 0;

      for ( int i=0; i<MAX_LOCALS; i++ )
      {
        // Checks every entry, because the highest extra value need not belong to the highest
        // score.
        if ( name == local_names[i + sb_off] && local_extras[i + sb_off] > best_extra )
        {
          best_extra = local_extras[i + sb_off];
        }
      }

      return best_extra;
    }

    //
    // worst score rank
    //
    public int GetWorstScoreRank( int sb )
    {
      int sb_off = sb*MAX_LOCALS;
      for ( int i=0; i<MAX_LOCALS; i++ )
      {
        // scan by ourselves and cap at this
        if ( local_scores[i + sb_off] == 0 )
        {
          // Returns how many entries are filled, up to MAX_LOCALS when the board is full.
          return i;
        }
      }

      return MAX_LOCALS;
    }
	}

}//end namespace
