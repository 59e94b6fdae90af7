/*
 * Runs one gameplay frame as a state machine on sub_state. States 0 and 1 set up a run, 2 spawns a
 * level, and 8 shows the how-to-play panel. State 3 plays until the wave goal, the challenge timer
 * or the player's death. States 4 and 6 animate the wave-end blast, 5 the death blast, and 7 waits
 * on the post-game menu. PauseMenu drives both the in-game pause and the post-game menu through
 * pause_state, and ReturnToMenu leaves for the matching selection screen. BackgroundUpdate decays
 * screen effects and steps the frame counters that states use to act every second or fourth frame.
 */
using UnityEngine;


namespace Ralvelia
{
	//--------------------------------------------------------------------------
	// Game class
	//
	public partial class RGame
	{
    //
    // this class holds all common game variables and is the main game class, other 
    // classes wil attempt to access this class, and through thi class access all 
    // the rest of the game.
    //

    //
    // INNER STRUCTS //////////////////////////////////////////////////////////
    //

    //
    // atlas coordinates
    //
    public struct AtlasCoord  
    {
      public int left;
      public int top;
      public int width;
      public int height;
    }

    //
    // atlas coordinates
    //
    public struct AtlasCoordN  
    {
      public int left;
      public int top;
      public int width;
      public int height;
    }

    //
    // music track ids
    //
    public enum MusicType
    {
      MENU,
      ENDING,
      WAVES,
      CHALLENGE,
      ALTERNATE
    }



    //
    // MAIN GAMEPLAY FUNCTION /////////////////////////////////////////////////
    //

    //
    // do all gameplay updates
    //
    public void GameplayUpdate()
    {
      // While paused, only the pause menu and enemy sorting run, and state_timer stands still.
      if ( !paused )
      {
        //
        // base time counter
        //
        state_timer += FRAMETIME;

        float blast_radius;

        //
        // do the gameplay update depending on the level state
        //
        switch( sub_state )
        {

          //
          // start up, fade out the filter (and other values)
          //
          case 0:
          // State 1 is the retry entry from state 7; it does the same setup as state 0 but does
          // not restart the music track.
          case 1:
            if ( sub_state == 0 )
            {
              PlayGameplayMusicTrack();
            }
            bg_rot = 0;

            //
            // how to play should only dispaly when all of the following are true:
            // --> in challenge/wave selection, one wave has been played, or one attempt has been made played to a challenge
            // --> in waves, on the first wave attempt (wave 1)
            // --> in waves, on the first play attempt (high_wave_unlocked < 1)
            //
            if ( (challenge > -1 && stats.high_wave_unlocked > 0) || wave_num > 1  )
            {
              // Reached for a challenge once a wave is unlocked, or for any wave past 1. The other
              // branches show the panel the first time, and again on wave 1 of waves mode while no
              // wave is unlocked.
              how_to_play = false;
              showed_how_to_play = true;
            }
            else if ( !showed_how_to_play )
            {
              how_to_play = true;
            }
            else if ( wave_num == 1 && challenge < 0 && stats.high_wave_unlocked < 1 )
            {
              how_to_play = true;
            }
            else
            {
              how_to_play = false;
            }

            // Clears the previous run and places the player before state 2 spawns the level.
            ResetGameplay( true );
            spawn_manager.PlayerStart( 0, 0, 4 );
            fade_fill = 1.1f;
            finished = false;

            LoadGoalScores();

            // Restarts the survival scoring clock used in state 3.
            next_c_time = 0;

            if ( !how_to_play )
            {
              if ( challenge < 0 )
              {
                // The title is shown here only when the panel is skipped; state 8 shows it after
                // the panel closes.
                ui_manager[1].CreateUIElement(SCREEN_CENTER, 7000, UIElementType.LEVEL_UP, "WAVE " + wave_num.ToString() );
              }
              else
              {
                ui_manager[1].CreateUIElement(SCREEN_CENTER, 7000, UIElementType.LEVEL_UP, GetChallengeName(challenge) );
              }
            }
            sub_state = 2;
            break;




          //
          // initilize level
          //
          case 2:
            temp_wave = wave_num;

            camera.ResetScale();

            spawn_manager.SpawnLevel();

            ResetCameraData();

            if ( how_to_play )
            {
              // The how-to-play path waits in state 8, which also holds back the world updates at
              // the bottom of this method.
              sub_state = 8; 
              how_to_play_stage = 0;
              showed_how_to_play = true;
            }
            else
            {
              //
              // go to wait-to-start stage
              //
              if ( !ui_manager[0].TypeExists(UIElementType.LEVEL_PROGRESS) )
              {
                // State 4 returns to state 2 after each cleared wave, so TypeExists keeps the HUD
                // from being created twice.
                ui_manager[0].CreateUIElement( ARENA_CENTER, 1000, UIElementType.LEVEL_PROGRESS );
                ui_manager[1].CreateUIElement( SCREEN_CENTER - Vector2.up * 350, 1000, UIElementType.BOOST_METER );
                ui_manager[1].CreateUIElement( SCREEN_CENTER + Vector2.up * 346, 1000, UIElementType.SCORE_TOTAL );
              }
              sub_state = 3;
              audio.PlayCue(14);
            }
            break;




          //
          // how to play screen
          //
          case 8:
            if ( how_to_play ) // create how to play element
            {
              how_to_play = false;
              // The first frame of state 8 creates the panel; later frames wait for select, back
              // or a left click. The click is read with GetKeyDown, so it works whatever
              // mouse_menu_selection holds.
              ui_manager[1].CreateUIElement(SCREEN_CENTER, 8000, UIElementType.HOW_TO_PLAY );
            }
            else if ( input.PushedSelect() || input.PushedBack() || Input.GetKeyDown(input.kc_ms_select) ) // dismiss
            {
              ui_manager[1].DestroyType(UIElementType.HOW_TO_PLAY);
              audio.PlayCue(17);

              //
              // go to wait-to-start stage
              //
              if ( !ui_manager[0].TypeExists(UIElementType.LEVEL_PROGRESS) )
              {
                ui_manager[0].CreateUIElement( ARENA_CENTER, 1000, UIElementType.LEVEL_PROGRESS );
                ui_manager[1].CreateUIElement( SCREEN_CENTER - Vector2.up * 350, 1000, UIElementType.BOOST_METER );
                ui_manager[1].CreateUIElement( SCREEN_CENTER + Vector2.up * 346, 1000, UIElementType.SCORE_TOTAL );
              }
              if ( challenge < 0 )
              {
                ui_manager[1].CreateUIElement(SCREEN_CENTER, 7000, UIElementType.LEVEL_UP, "WAVE " + wave_num.ToString() );
              }
              else
              {
                ui_manager[1].CreateUIElement(SCREEN_CENTER, 7000, UIElementType.LEVEL_UP, GetChallengeName(challenge) );
              }
              sub_state = 3;
              audio.PlayCue(14);
            }
            break;



          //
          // actual level, wait for player to start, then play
          //
          case 3:
            wave_timer += FRAMETIME;
            bool do_break = false;

            //
            // challenge stuff
            //
            if ( survival )
            {
              // Survival counts c_timer up, so c_speed climbs from -0.2 at the start to 0.8 at
              // CHALLENGE_TIME and keeps rising. Spawn scaling is applied every fourth frame.
              c_timer += FRAMETIME;
              c_speed = -0.2f + c_timer/CHALLENGE_TIME;
              if ( frame_counter_4 == 0 )
              {
                spawn_manager.ScaleChallenge(c_speed);
              } 

              // Awards 10000 each time c_timer passes a whole number: at 1.02 the cast gives 1 >
              // 0, so the points are added and next_c_time becomes 1.
              if ( (int)c_timer > next_c_time )
              {
                AddScoreSilent( 10000 );
                next_c_time = (int)c_timer;
              }
            }
            else if ( challenge > -1 )
            {
              // Timed challenges count c_timer down, so c_speed rises from 0 with the full time
              // left toward 1 as time runs out; the Max keeps it at 0 while c_timer exceeds
              // CHALLENGE_TIME.
              c_timer -= FRAMETIME;
              c_speed = Mathf.Max( 0, 1-c_timer/CHALLENGE_TIME );
              if ( frame_counter_4 == 0 )
              {
                spawn_manager.ScaleChallenge(c_speed);
              }

              if ( c_timer <= 0 )
              {
                do_break = true;

                audio.PlayCue( 4 );
                // Completion bonus of 2 percent of score_total, truncated and then multiplied by
                // 10: 12345 gives 246, so 2460 is added.
                AddScore( 10*(int)(score_total*0.02f) );


                state_timer = 0;
                finished = true;
                sub_state = 6;
                ui_manager[1].CreateUIElement(SCREEN_CENTER, 7000, UIElementType.LEVEL_UP, "COMPLETE!" );

                spawn_manager.SetNextLevelSize();
                achievements.AchieveAdd( 14 );
              }
            }

            //
            // level progress
            //
            else if ( enemies_killed >= d_kill_goal )
            {
              do_break = true;

              state_timer = 0;
              enemies_killed = 0;
              audio.PlayCue( 4 );

              achievements.AchieveMax( 15, wave_num );

              // Clearing wave 8 ends the run through state 6; other waves go through state 4 on to
              // the next wave.
              if ( wave_num >= 8 )
              {
                finished = true;
                sub_state = 6;
                ui_manager[1].CreateUIElement(SCREEN_CENTER, 7000, UIElementType.LEVEL_UP, "COMPLETE!" );
              }
              else
              {
                stats.high_wave_unlocked = Mathf.Max( wave_num, stats.high_wave_unlocked );
                // For waves 1 to 7 this gives the next wave, so 3 becomes 4; the line above
                // records the wave just cleared as unlocked.
                wave_num = ( wave_num % 8 )  + 1;
                sub_state = 4;
                ui_manager[1].CreateUIElement(SCREEN_CENTER, 7000, UIElementType.LEVEL_UP, "WAVE " + wave_num.ToString() );
              }

              //
              // change arena size
              //
              spawn_manager.SetNextLevelSize();
            }
          
            //
            // break particle explosion
            //
            if ( do_break )
            {
              // Both a finished challenge and a cleared wave burst particles at the player.
              particle_manager[4].CreateSimpleExplosionOffset( player_manager.player[0].position, 30*2, C_orange4, C_yellow5, 2.5f, 3.0f, 0.07f, 0.08f, -0.0012f, -0.0010f, 0.3f, 0.4f, 0.9f, 15 );
              particle_manager[4].CreateSimpleExplosionOffset( player_manager.player[0].position, 100, C_orange5, C_yellow5, 4.0f, 6.5f, 0.05f, 0.06f, -0.0010f, -0.0008f, 0.3f, 0.4f, 0.9f, 25 );
            }

						//
						// player killed
						//
						if(player_manager.Killed()) {
							// Checked after the goal tests, so a death in the same frame replaces
							// their sub_state with 5.
							AddToLifetimeScore();
							state_timer = 0;
							sub_state = 5;
              brightness_overload = 0.1f;
              death_filter = 0.1f;
              achievements.AchieveAdd( 5 );
						}
						break;
          
          
          
          //
          // wave-end explosion
          //
          case 4:
          case 6:
            //
            // set the level parameters
            //
            float width = WeightedAverage( prev_arena_width, next_arena_width, state_timer*0.5f );
						// The arena and camera values all blend from previous to next with weight
						// state_timer*0.5, which runs from 0 to 1 over the two-second blast.
						float height = WeightedAverage( prev_arena_height, next_arena_height, state_timer*0.5f );
						float corner = WeightedAverage( prev_arena_corner, next_arena_corner, state_timer*0.5f );
						float cam_scale = WeightedAverage( prev_camera_scale, next_camera_scale, state_timer*0.5f );
            cam_scale -= Mathf.Sin(state_timer*DEGREES_90)*0.08f;
						spawn_manager.SetLevelParameters( width, height, corner, cam_scale );

            // The blast radius grows with time and is divided by camera.scale: at state_timer 1
            // and scale 1 the radius is 512.
            blast_radius = 1280*state_timer*0.4f/camera.scale;
				    CreateExplosion( player_manager.player[0].position, blast_radius, blast_radius*1.2f, 0.2f, false );

				    // frame_counter_2 toggles each frame in BackgroundUpdate, so this spawns on
				    // every second frame.
				    if( frame_counter_2 == 0 )
				    { 
					    particle_manager[1].CreateSimpleExplosion( player_manager.player[0].position, 1, C_red4, C_yellow5, 0.2f + state_timer*1.0f, 0.01f, 0.02f, 1f, 1.1f, 0.4f );
				    }

            player_manager.player[0].AddBoost( 0.025f );
            bg_rot = state_timer * DEGREES_180;

            
            //
            // return to gameplay
            //
						if ( state_timer >= 2.0f )
            {
              bg_rot = 0;

							state_timer = 0;
              enemies_killed = 0;

              enemy_manager.DestroyAllExplode();
							

              // finished means the run is over, after wave 8 or a completed challenge: the player
              // is removed and state 7 waits on the menu. Otherwise state 2 spawns the next wave.
              if ( finished )
							{
                // pause unpress acts as the select button for what to do after game over
                pause_state = 0;

                player_manager.player[0].Destroy();
                sub_state = 7;
                state_timer = 0;

                AddToLifetimeScore(); 
							}
							else
              {
                sub_state = 2;
							}
						}
            break;






          //
          // player death explosion
          //
          case 5:
            blast_radius = 1280*state_timer*0.4f/camera.scale;
            CreateExplosion( player_manager.player[0].position, blast_radius, blast_radius*1.2f, 0.1f, false );

            // Shake strength fades from 0.4 at the start to 0 at two seconds.
            camera.PlayShake( CameraShakeType.ENEMY_DIE, (2.0f-state_timer)*0.2f, true );

            // The particle count grows with time and is scaled by FRAMETIME_RATIO: at state_timer
            // 1 it is (5 + 15) * FRAMETIME_RATIO, truncated.
            particle_manager[4].CreateSimpleExplosionOffset( 
              player_manager.player[0].position, 
              (int)((5 + (int)(state_timer*15))*FRAMETIME_RATIO), 
              C_orange5, C_yellow5, 
              0, 2, 
              0.06f, 0.07f, 
              -0.0018f, -0.0015f, 
              -2, -1.5f, 
              0, 
              blast_radius + 10 
            );

            particle_manager[0].CreateSimpleExplosionOffset( 
              player_manager.player[0].position, 
              (int)((5 + (int)(state_timer*15))*FRAMETIME_RATIO), 
              C_orange4, C_orange7, 
              0, 2, 
              0.08f, 0.09f, 
              -0.0020f, -0.0018f, 
              -2, -1.5f, 
              0, 
              blast_radius + 10 
            );

            brightness_overload = 0.1f + state_timer*0.5f;
            // The death filter rises by 0.03 here while BackgroundUpdate lowers it by 0.005, a net
            // gain of 0.025 a frame. It fades back once play resumes.
            death_filter = Mathf.Min( 1, death_filter + 0.03f );

						if ( state_timer >= 2.0f )
						{
							enemy_manager.DestroyAllExplode();

              pause_state = 0;
              sub_state = 7;
						}
            break;



          //
          // after the explosions end, we can use pause unpress to act as the select
          // key, any key works
          //
          case 7:
            // With pause_menu false, PauseMenu acts as the post-game menu: its second entry gives
            // up at once instead of asking for confirmation.
            pause_menu = false;
            if ( PauseMenu() )
            {
              // PauseMenu returns true only when its first entry is chosen.
              if ( finished )
              {
                if ( wave_num == 4 && challenge < 0 )
                {
                  wave_num = 5;
                  stats.high_wave_unlocked = 4;
                  bg_flash = 1.0f;
                  paused = false;
                  sub_state = 1;
                }
                else
                {
                  bg_flash = 1.0f;
                  // A finished run moves to the ending screen and saves.
                  next_game_state = GameState.GS_ENDING;
                  state_timer = 0;
                  sub_state = 0;

                  SaveToDevice();
                }
              }
              else
              {
                // After a death, the first entry retries the same wave from state 1.
                bg_flash = 1.0f;
                paused = false;
                sub_state = 1;
              }
            }
            break;
         
          //end switch( sub_state )
        }

        //
        // reset all sound counters
        //
        ResetSoundCounts();


        //
        // do all the updates
        //
        if( sub_state != 8 )
				{
					// The world is frozen during the how-to-play state; UI, camera and background
					// still update below.
					player_manager.Update();
					enemy_manager.Update();
          spawn_manager.Update();
          item_manager.Update();
          for ( int i=0; i<(int)ParticleType.NUM_PARTICLE_TYPES; i++ )
          {
			      particle_manager[i].Update();
          }
        }

        ui_manager[0].Update(true);
        ui_manager[1].Update(true);
        ui_manager[2].Update(true);

        //
        // camera updates
        //
        camera.Update();
        BackgroundUpdate();
      }
      else
      {
        //
        // paused
        //
        pause_menu = true;
        PauseMenu();
      }

      // Runs even while paused.
      enemy_manager.SortEnemies();
    }

    //
    // reset the camera data
    //
    public void ResetCameraData()
    {
      camera.focus = player_manager.GetCenter();
    }


    //
    // pause menu
    //
    public bool PauseMenu()
    {
      // Mouse selection is read only in the states that accept a choice.
      if ( pause_state == 2 || pause_state == 3 )
      {
        MouseSelectUpdate();
      }


			pause_timer += FRAMETIME;
			switch(pause_state)
			{
				case 0: // create the pause element, or show it
          if ( !pause_hide )
          {
            // pause_hide skips the panel; pause_ui set to -1 then tells later steps there is no
            // element to animate.
            pause_ui = ui_manager[2].CreateUIElement( SCREEN_CENTER + Vector2.up*160, 7500, UIElementType.PAUSE_MENU );
          }
          else
          {
            pause_ui = -1;
          }
					pause_state = 1;
					pause_timer = 0;
					// Each time the menu opens it starts on the first entry.
					menu_selection = 0;
          temp_wave = wave_num;
					break;

				case 1: // wait a short period of time before letting the player choose, this is so that we can spam the pause key
					// Input is read only after 0.1 seconds have passed, so the press that opened
					// the menu cannot also choose an entry.
					if ( pause_timer > 0.1f )
          {
            pause_state = 2;
          }
					break;

				case 2: // player view the menu, has an opportunity to make a selection
          if ( input.PushedUp() )
          {
            // With two entries, up and down both toggle the selection between 0 and 1.
            menu_selection = (menu_selection + 1)%2;
            audio.PlayCue(17);
          }
          else if ( input.PushedDown() )
          {
            menu_selection = (menu_selection + 1)%2;
            audio.PlayCue(17);
          }
          else if ( input.PushedSelect() )
          {
            if ( menu_selection == 0 ) // back to game
            {
              pause_state = 0;
              paused = false;
              ui_manager[2].DestroyAll();
              audio.PlayCue(19);
              if ( pause_ui > -1 ) { ui_manager[2].ui_element[pause_ui].anim_state3 = 1.0f; }
              // Only this resume path returns true, which is what state 7 waits for.
              return true;
            }
            else if ( pause_menu )
            {
              // From the in-game pause, the second entry asks for confirmation, with the selection
              // preset to 1, the cancel entry.
              pause_state = 3;
              menu_selection = 1;
            }
            else
            {
              pause_state = 4;
            }
            audio.PlayCue(19);
            if ( pause_ui > -1 ) { ui_manager[2].ui_element[pause_ui].anim_state3 = 1.0f; }
          }
          else if ( input.PushedPause() && pause_menu )
          {
            // A fresh pause or back press closes the in-game pause menu; the post-game menu
            // ignores it.
            pause_state = 0;
            paused = false;
            ui_manager[2].DestroyAll();
            audio.PlayCue(15);
            if ( pause_ui > -1 ) { ui_manager[2].ui_element[pause_ui].anim_state3 = 1.0f; }
          }
					break;

				case 3: // second stage of the menu, confirm surrender
          if ( input.PushedUp() )
          {
						menu_selection = (menu_selection + 1)%2;
            audio.PlayCue(17);
					}
          else if ( input.PushedDown() )
          {
						menu_selection = (menu_selection + 1)%2;
            audio.PlayCue(17);
					}
          else if ( input.PushedSelect() )
          {
            if ( menu_selection == 1 ) // back to the first stage of the menu
            {
              pause_state = 2;
              menu_selection = 0;
              audio.PlayCue(19);
              if ( pause_ui > -1 ) { ui_manager[2].ui_element[pause_ui].anim_state3 = 1.0f; }
            }
            else
            {
              pause_state = 4;
              audio.PlayCue(19);
              if ( pause_ui > -1 ) { ui_manager[2].ui_element[pause_ui].anim_state3 = 1.0f; }
            }
          }
          else if ( input.PushedBack() )
          {
            pause_state = 2;
            menu_selection = 0;
            audio.PlayCue(15);
            if ( pause_ui > -1 ) { ui_manager[2].ui_element[pause_ui].anim_state3 = 1.0f; }
          }
					break;

				case 4: // the player wants to give up
					// Lifetime score is added only when quitting from the in-game pause; the
					// post-game paths already added it in state 3 or in states 4 and 6.
					if ( pause_menu )
					{
						AddToLifetimeScore();
					}
          SaveToDevice();

					ReturnToMenu();
          break;
			}
      ui_manager[2].Update(true);
      // Returns false on every frame the menu stays open, and when leaving through give-up.
      return false;
    }

    public void ReturnToMenu()
    {
      paused = false;
      // survival is tested only when challenge is above -1, so a waves run always returns to wave
      // select.
      if ( challenge < 0 )
      {
        next_game_state = GameState.GS_WAVES_SELECT;
      }
      else if ( survival )
      {
        next_game_state = GameState.GS_SURVIVAL_SELECT;
      }
      else
      {
        next_game_state = GameState.GS_CHALLENGE_SELECT;
      }
      state_timer = 0;
      sub_state = 0;
      menu_selection = 0;

      ResetGameplay( true );
      bg_flash = 1.0f;
    }

    //
    // background updates
    //
    public void BackgroundUpdate()
    {
      //
      // screen flashes and audio filtering
      //
      brightness_overload = Mathf.Max( 0, Mathf.Min( 1, brightness_overload - 0.01f ) );
      // Both screen effects decay every frame, clamped to 0..1: brightness by 0.01 and the death
      // filter by 0.005. The death filter also drives the music filter.
      death_filter = Mathf.Max( 0, Mathf.Min( 1, death_filter - 0.005f ) );
      audio.AdjustMusicFilter( death_filter );
      // bg_flash fades at 1.5 per unit of FRAMETIME, the same clock that state_timer sums.
      bg_flash = Mathf.Max( 0, Mathf.Min( 1, bg_flash - FRAMETIME*1.5f ) );


      //
      // animation pulsing
      //
      pulse = ( pulse + 0.05f*FRAMETIME_RATIO ) % DEGREES_360;
			// pulse_out swings between 0 and 1.
			pulse_out = 0.5f + 0.5f*Mathf.Sin( pulse );


      //
      // fade scores
      //
      FadeScores();
      //
      // fade items
      //
      FadeUI();


      //
      // count counters
      //
      frame_counter_2 = 1 - frame_counter_2;
      // frame_counter_2 alternates between 0 and 1, and the other two cycle 0..2 and 0..3. A test
      // against 0 therefore picks every second, third or fourth frame.
      frame_counter_3 = ( frame_counter_3 + 1 ) % 3;
      frame_counter_4 = ( frame_counter_4 + 1 ) % 4;


      //
      // random blend
      //
      RandomizedBlend();
    }


    //
    // screen flash
    //
    public void ScreenFlash( float strength )
    {
      // Adds to the brightness flash, capped at 1; BackgroundUpdate fades it again.
      brightness_overload = Mathf.Min( 1, brightness_overload + strength );
    }


    //
    // randomize blend list
    //
    public void RandomizedBlend()
    {
      for ( int i=0; i<20; i++ )
      {
        // Refills 20 random values in [0, 1] every frame, so rand_blend must hold at least 20
        // entries.
        rand_blend[i] = Random.Range( 0f, 1f );
      }
    }

	}

}// end namespace Ralvelia
