/*
 * Runs the front end of the game once per frame. Update takes the pending state, caps the frame
 * time and sends control to one handler per GameState. Each menu handler uses the same sub_state
 * pattern: case 0 waits 0.25 s and builds its UI element, case 1 reads input, and a later case
 * leaves by writing next_game_state, resetting sub_state and state_timer and destroying its UI.
 * Every handler ends with MenuUpdate, which updates the camera, the three UI managers and the
 * background, and clears particles. The wave, challenge and survival selects share a ten-row
 * scoreboard that LoadSBData fills and NextScoreboardPage pages.
 */
using UnityEngine;

namespace Ralvelia
{
    public partial class RGame
    {
        /// <summary>
        /// Runs once per frame and drives everything else in this class. The order matters: the
        /// state switch comes first, then timing, input, the state handler, cursor lock, and
        /// finally the hover reset.
        /// </summary>
        public void Update()
        {
            // A handler that writes next_game_state keeps running its own state for the rest of
            // that frame, and the new state takes effect here on the next frame. Handlers also
            // reset sub_state to 0, so the next state's handler starts in its setup case.
            game_state = next_game_state;

            // FRAMETIME is Time.deltaTime but never more than FRAMETIME_MINIMUM, so one long stall
            // moves every timer forward by at most that amount. slow_frametime is then set from
            // the capped value against FRAMETIME_TOO_SLOW.
            FRAMETIME = Mathf.Min(FRAMETIME_MINIMUM, Time.deltaTime);
            if (FRAMETIME > FRAMETIME_TOO_SLOW)
            {
                slow_frametime = true;
            }
            else
            {
                slow_frametime = false;
            }

            // FRAMETIME_RATIO scales per-frame amounts against the ideal frame. For example, a
            // frame twice as long as FRAMETIME_IDEAL gives a ratio of 2.
            FRAMETIME_RATIO = FRAMETIME / FRAMETIME_IDEAL;

            // achieve_timer counts down in seconds and stops at 0, so it never goes negative.
            achieve_timer = Mathf.Max(0.0f, achieve_timer - FRAMETIME);

            // Input is refreshed before the handler runs, so the Pushed* checks below see this
            // frame's state.
            input.Update();
            UpdateMusicVolume();
            // Exactly one handler runs per frame. A state that has no case here gets only the
            // cursor handling below, with no MenuUpdate.
            switch (game_state)
            {
                case GameState.GS_START: StartUpdate(); break;
                case GameState.GS_MAIN_MENU: MainMenuUpdate(); break;
                case GameState.GS_SURVIVAL_SELECT: SurvivalSelectUpdate(); break;
                case GameState.GS_CHALLENGE_SELECT: ChallengeSelectUpdate(); break;
                case GameState.GS_WAVES_SELECT: WaveSelectUpdate(); break;
                case GameState.GS_DIFFICULTY_SELECT: DifficultySelectUpdate(); break;
                case GameState.GS_GAMEPLAY:
                    // During gameplay, Tab skips to the next music track before gameplay updates.
                    // In the three select menus, Tab instead cycles sb_state.
                    if (Input.GetKeyDown(KeyCode.Tab))
                    {
                        audio.PlayNextGameplayTrack();
                    }
                    GameplayUpdate();
                    break;
                case GameState.GS_ENDING: EndingUpdate(); break;
                case GameState.GS_ACHIEVEMENTS: AchievementsUpdate(); break;
                case GameState.GS_OPTIONS: OptionsUpdate(); break;
                case GameState.GS_PROFILES: ProfilesUpdate(); break;
            }
            // The cursor is locked only during gameplay that is neither paused nor in sub_state 7.
            // Every other state frees it.
            if (game_state == GameState.GS_GAMEPLAY)
            {
                if (paused || sub_state == 7)
                {
                    // This lowers music_volume by 3 per second, down to a floor of 0.3, after
                    // UpdateMusicVolume has already run this frame. For example, going from 1.0 to
                    // 0.3 takes about 0.23 s.
                    music_volume = Mathf.Max(0.3f, music_volume - FRAMETIME * 3.0f);
                    mouse_locked = false;
                }
                else
                {
                    mouse_locked = true;
                }
            }
            else
            {
                mouse_locked = false;
            }
            // Screen.lockCursor is the legacy Unity cursor-lock property. It is written every
            // frame, so mouse_locked is the only source of truth for it.
            Screen.lockCursor = mouse_locked;

            // -1 means nothing is hovered. The value is cleared at the end of every frame, so a
            // hover counts only if it is set again before MouseSelectUpdate reads it.
            mouse_menu_selection = -1;

        }

        //false not updated
        //true updated
        public bool MouseSelectUpdate()
        {
            // Copies the hovered row into menu_selection, but only after the mouse has moved, so a
            // still cursor never overrides keyboard choices. It returns true only when this
            // changes the highlighted row; the survival and challenge selects use that result to
            // reload their scoreboard.
            if(mouse_moved && mouse_menu_selection != -1)
            {
                int old_selection = menu_selection;
                menu_selection = mouse_menu_selection;
                if(old_selection != menu_selection)
                {
                    audio.PlayCue(18);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Entry state. Case 0 shows the title elements and branches on whether a player name
        /// exists. Case 1 is the first-run name entry; its result goes through case 0 again, or
        /// straight to the main menu.
        /// </summary>
        public void StartUpdate()
        {
            Vector2 spawn = SCREEN_CENTER;

            state_timer += FRAMETIME;
            switch (sub_state)
            {
                case 0:

                    spawn = SCREEN_CENTER;
                    // The TypeExists guards stop a second title or fireball element from being
                    // created when this runs again. MainMenuUpdate creates the same two elements
                    // under the same guards, so they carry over into the main menu.
                    if (!ui_manager[1].TypeExists(UIElementType.RALVELIA))
                    {
                        ui_manager[1].CreateUIElement(spawn, 4000, UIElementType.RALVELIA);

                    }

                    spawn = SCREEN_CENTER - Vector2.up * 150.0f + Vector2.right * 10;
                    if (!ui_manager[1].TypeExists(UIElementType.FIREBALL))
                    {
                        ui_manager[1].CreateUIElement(spawn, 7000, UIElementType.FIREBALL);
                    }

                    // With no name, the simple profile entry opens on ui_manager[2]. Because
                    // profile_selection is set to 0 here, the typed name goes into
                    // player_profiles[0].
                    if (player_name == string.Empty)
                    {
                        //ask for name
                        spawn = SCREEN_CENTER + Vector2.up * RGame.TOP_BORDER;
                        ui_manager[2].CreateUIElement(spawn, 4000, UIElementType.PROFILE_SIMPLE);
                        sub_state = 1;
                        state_timer = 0.0f;
                        menu_selection = 0;
                        profile_selection = 0;
                    }
                    else
                    {
                        //goto main menu
                        next_game_state = GameState.GS_MAIN_MENU;
                        // This branch destroys no UI, so the title elements stay on screen for the
                        // main menu to reuse.
                        sub_state = 0;
                        state_timer = 0.0f;
                    }
                    // Called on both branches. Case 0 runs for a single frame each time it is
                    // entered, so this call is not repeated.
                    audio.PlayMusic(0);
                    break;

                case 1:

                    // Input.inputString holds only the characters typed this frame, and they are
                    // handled in order. That means a backspace and new letters in the same frame
                    // both apply.
                    foreach (char c in Input.inputString)
                    {
                        // "\b"[0] is the backspace character. It removes the last character and
                        // does nothing on an empty name, so Substring never gets a negative
                        // length.
                        if (c == "\b"[0])
                        {
                            if (player_profiles[profile_selection].Length > 0)
                            {
                                player_profiles[profile_selection] = player_profiles[profile_selection].Substring(0, player_profiles[profile_selection].Length - 1);
                                audio.PlayCue(11);
                            }
                        }
                        else if (c == "\n"[0] || c == "\r"[0])
                        {
                            //user pressed enter
                            UnityEngine.Debug.Log("User entered his name: " + player_profiles[profile_selection]);
                            // Enter on an empty name is ignored. With a name, sub_state returns to
                            // 0, which on the next frame finds player_name set and moves on to the
                            // main menu.
                            if (player_profiles[profile_selection].Length > 0)
                            {
                                sub_state = 0;
                                state_timer = 0.0f;
                                player_name = player_profiles[profile_selection];
                                ui_manager[2].DestroyAll();
                                audio.PlayCue(19);
                            }
                        }
                        else if (player_profiles[profile_selection].Length < 12)
                        {
                            // Only ASCII digits, letters, '-', '_' and '.' are accepted, and only
                            // while the name is shorter than 12 characters. A 13th character is
                            // dropped with no cue.
                            if ((c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || c == '-' || c == '_' || c == '.')
                            {
                                player_profiles[profile_selection] += c;
                                audio.PlayCue(18);
                            }
                        }
                    }

                    // Selecting the OK row (menu_selection 0) goes straight to the main menu
                    // without passing back through case 0. An empty name plays cue 16 and stays in
                    // entry.
                    if (menu_selection == 0 && input.PushedSelect())
                    {
                        //OK
                        UnityEngine.Debug.Log("User entered his name: " + player_profiles[profile_selection]);
                        if (player_profiles[profile_selection].Length > 0)
                        {
                            //goto main menu
                            next_game_state = GameState.GS_MAIN_MENU;
                            sub_state = 0;
                            state_timer = 0.0f;
                            player_name = player_profiles[profile_selection];
                            //destroy UI
                            ui_manager[2].DestroyAll();
                            audio.PlayCue(19);
                        }
                        else
                        {
                            //do nothing
                            audio.PlayCue(16);
                        }
                    }
                    break;
            }

            // Called in every sub_state, so UI and background keep animating while text is typed.
            MenuUpdate();
        }

        /// <summary>
        /// Profile list with seven rows: rows 0 to 4 are name slots, row 5 clears a slot and row 6
        /// returns to options. Sub_state 2 types a name into an empty slot. Mouse hover is read
        /// only in sub_state 1, so the mouse cannot move the highlight while a name is being typed.
        /// </summary>
        public void ProfilesUpdate()
        {
            if (sub_state == 1)
            {
                MouseSelectUpdate();
            }

            Vector2 spawn = Vector2.zero;


            state_timer += FRAMETIME;
            switch (sub_state)
            {
                case 0:
                    // The 0.25 s wait runs from state_timer = 0, which the state that sent control
                    // here sets when it leaves.
                    if (state_timer > 0.25f)
                    {
                        spawn = SCREEN_CENTER;
                        ui_manager[2].CreateUIElement(spawn, 4000, UIElementType.PROFILE_MENU);
                        sub_state = 1;
                        // The starting slot comes from FindFirstName, and the highlight starts on
                        // that same row.
                        profile_selection = FindFirstName();
                        menu_selection = profile_selection;
                        audio.PlayMusic(0);
                    }
                    break;
                case 1:

                    if (input.PushedUp())
                    {
                        // Adding 6 modulo 7 steps up with wraparound, so 0 becomes 6. Row 6 is
                        // skipped while no player name is set, so up from 0 then lands on 5.
                        menu_selection = (menu_selection + 6) % 7;
                        if (menu_selection == 6 && player_name == string.Empty)
                        {
                            menu_selection = 5;
                        }
                        audio.PlayCue(17);
                    }
                    else if (input.PushedDown())
                    {
                        // Down wraps 6 back to 0. With no player name, 5 goes to 6 and is pushed
                        // on to 0, so row 6 cannot be reached.
                        menu_selection = (menu_selection + 1) % 7;
                        if (menu_selection == 6 && player_name == string.Empty)
                        {
                            menu_selection = 0;
                        }
                        audio.PlayCue(17);
                    }
                    else if (input.PushedSelect())
                    {
                        // Choosing a slot that holds a name makes that name the active player.
                        // Choosing an empty slot switches to typing in sub_state 2, which writes
                        // into that slot.
                        if (menu_selection < 5)
                        {
                            profile_selection = menu_selection;
                            if (player_profiles[profile_selection] != string.Empty)
                            {
                                player_name = player_profiles[profile_selection];
                                audio.PlayCue(19);
                            }
                            else
                            {
                                sub_state = 2;
                                audio.PlayCue(19);
                            }
                        }
                        else if (menu_selection == 5)
                        {
                            // This clears the slot at profile_selection, the slot last chosen with
                            // select or the starting slot, which is not necessarily the
                            // highlighted row. It also empties player_name, which blocks leaving
                            // until a slot is chosen again.
                            player_profiles[profile_selection] = string.Empty;
                            player_name = string.Empty;
                            audio.PlayCue(19);
                        }
                        else if (menu_selection == 6)
                        {
                            // Row 6 and the back button both need a player name. Without one, cue
                            // 16 plays and the menu stays.
                            if (player_name != string.Empty)
                            {
                                sub_state = 0;
                                state_timer = 0.0f;
                                ui_manager[2].DestroyAll();
                                next_game_state = GameState.GS_OPTIONS;
                                audio.PlayCue(19);
                            }
                            else
                            {
                                //do nothing
                                audio.PlayCue(16);
                            }
                        }
                    }
                    // Back is checked outside the up/down/select chain, so it also runs on a frame
                    // where one of those keys was handled.
                    if (input.PushedBack())
                    {
                        if (player_name != string.Empty)
                        {
                            sub_state = 0;
                            state_timer = 0.0f;
                            ui_manager[2].DestroyAll();
                            next_game_state = GameState.GS_OPTIONS;
                            audio.PlayCue(19);
                        }
                        else
                        {
                            //do nothing
                            audio.PlayCue(16);
                        }
                    }
                    break;
                case 2:

                    // Uses the same text rules as StartUpdate case 1. Enter with a non-empty name
                    // returns to the list and makes this slot the active player; Enter on an empty
                    // name is ignored, so leaving typing needs at least one character.
                    foreach (char c in Input.inputString)
                    {
                        if (c == "\b"[0])
                        {
                            if (player_profiles[profile_selection].Length > 0)
                            {
                                player_profiles[profile_selection] = player_profiles[profile_selection].Substring(0, player_profiles[profile_selection].Length - 1);
                                audio.PlayCue(11);
                            }
                        }
                        else if (c == "\n"[0] || c == "\r"[0])
                        {
                            //user pressed enter
                            UnityEngine.Debug.Log("User entered his name: " + player_profiles[profile_selection]);
                            if (player_profiles[profile_selection].Length > 0)
                            {
                                sub_state = 1;
                                player_name = player_profiles[profile_selection];
                                audio.PlayCue(19);
                            }
                        }
                        else if (player_profiles[profile_selection].Length < 12)
                        {
                            if ((c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || c == '-' || c == '_' || c == '.')
                            {
                                player_profiles[profile_selection] += c;
                                audio.PlayCue(18);
                            }
                        }
                    }
                    break;
            }

            MenuUpdate();
        }


        /// <summary>
        /// Options list with eight rows, or seven on Mac, where row 7 (the gamepad layout) is left
        /// out of the wraparound. Menu_state 0 is the only state that takes input. Back returns to
        /// the main menu, and row 3 hands over to the profiles screen.
        /// </summary>
        public void OptionsUpdate()
        {
            if (sub_state == 1)
            {
                MouseSelectUpdate();
            }

            Vector2 spawn = Vector2.zero;


            state_timer += FRAMETIME;
            switch (sub_state)
            {
                case 0:
                    if (state_timer > 0.25f)
                    {
                        spawn = SCREEN_CENTER;
                        // menu_ui keeps the value CreateUIElement returns. menu_state is reset so
                        // the input switch below starts in its active case.
                        menu_ui = ui_manager[1].CreateUIElement(spawn, 4000, UIElementType.OPTIONS_MENU);
                        sub_state = 1;
                        menu_state = 0;
                        menu_selection = 0;

                        audio.PlayMusic(0);
                    }
                    break;
                case 1:

                    switch (menu_state)
                    {
                        case 0:
                            if (input.PushedUp())
                            {
                                if (game_manager.mac)
                                {
                                    // On Mac the wrap uses 7 rows, so the keyboard never reaches
                                    // row 7. Elsewhere it uses 8 rows.
                                    menu_selection = (menu_selection + 6) % 7;
                                }
                                else
                                {
                                    menu_selection = (menu_selection + 7) % 8;
                                }
                                audio.PlayCue(17);
                            }
                            else if (input.PushedDown())
                            {
                                if (game_manager.mac)
                                {
                                    menu_selection = (menu_selection + 1) % 7;
                                }
                                else
                                {
                                    menu_selection = (menu_selection + 1) % 8;
                                }
                                audio.PlayCue(17);
                            }
                            else if (input.PushedBack())
                            {
                                sub_state = 0;
                                state_timer = 0.0f;
                                ui_manager[1].DestroyAll();
                                next_game_state = GameState.GS_MAIN_MENU;
                                audio.PlayCue(15);
                            }
                            else if (input.PushedSelect())
                            {
                                switch (menu_selection)
                                {
                                    case 0:
                                        option_sfx = !option_sfx;

                                        // The effects switch sets volume_fx to exactly 0 or 1, so
                                        // turning it back on always restores full volume.
                                        if (option_sfx == false)
                                        {
                                            audio.volume_fx = 0.0f;
                                        }
                                        else
                                        {
                                            audio.volume_fx = 1.0f;
                                        }
                                        audio.PlayCue(19);
                                        break;
                                    case 1:
                                        option_music = !option_music;
                                        // The music switch goes through audio.music_enabled, and
                                        // PlayCurrentTrack is called right away so the change
                                        // takes effect now rather than at the next track.
                                        audio.music_enabled = option_music;
                                        audio.PlayCurrentTrack();
                                        audio.PlayCue(19);
                                        break;
                                    case 2:
                                        // Toggles audio.music_cycle and, unlike the other rows,
                                        // plays no cue.
                                        audio.music_cycle = !audio.music_cycle;
                                        break;
                                    case 3:

                                        // Opens the profile list. ProfilesUpdate comes back to
                                        // GS_OPTIONS through its row 6 or the back button, once a
                                        // player name exists.
                                        sub_state = 0;
                                        state_timer = 0.0f;
                                        ui_manager[1].DestroyAll();
                                        next_game_state = GameState.GS_PROFILES;
                                        audio.PlayCue(19);
                                        break;
                                    case 4:
                                        // Cycles 1, 2, 3, 4, 1: for example 4 % 4 + 1 gives 1. A
                                        // value of 0 also becomes 1.
                                        aim_sensitivity = (aim_sensitivity % 4) + 1;
                                        audio.PlayCue(19);
                                        break;
                                    case 5:
                                        option_vsync = !option_vsync;
                                        // vSyncCount 1 waits for every vertical blank, and 0 turns
                                        // vsync off.
                                        QualitySettings.vSyncCount = option_vsync ? 1 : 0;
                                        audio.PlayCue(19);
                                        break;
                                    case 6:
                                        option_xcam = !option_xcam;
                                        audio.PlayCue(19);
                                        break;
                                    case 7:
                                        // The Mac check also ignores row 7 if menu_selection
                                        // reaches 7 some other way, such as a mouse hover.
                                        if (game_manager.mac == false)
                                        {
                                            gamepad_360 = !gamepad_360;
                                            if (gamepad_360)
                                            {
                                                // Picks the input mapping to match gamepad_360 right
                                                // away, so the flag and the live mapping stay in
                                                // step.
                                                input.SetGamepad360();
                                            }
                                            else
                                            {
                                                input.SetGamepadLogitech();
                                            }
                                            audio.PlayCue(19);
                                        }
                                        else
                                        {
                                            //do nothing on mac
                                        }
                                        break;
                                }
                            }
                            break;
                        // Menu_state 1 takes no input here. Setup always sets menu_state to 0.
                        case 1:
                            break;
                    }
                    break;
            }
            MenuUpdate();
        }

        /// <summary>
        /// Shows the achievements screen only. Select and back both leave through sub_state 2 and
        /// differ only in the cue they play.
        /// </summary>
        public void AchievementsUpdate()
        {
            if (sub_state == 1)
            {
                MouseSelectUpdate();
            }

            Vector2 spawn = SCREEN_CENTER;


            state_timer += FRAMETIME;
            switch (sub_state)
            {
                case 0:
                    if (state_timer > 0.25f)
                    {
                        audio.PlayMusic(0);
                        start_ui = ui_manager[1].CreateUIElement(spawn, 7000, UIElementType.ACHIEVEMENT_MENU);
                        sub_state = 1;
                        menu_selection = 0;
                    }
                    break;
                case 1:

                    if (input.PushedSelect())
                    {
                        ui_manager[1].DestroyAll();
                        sub_state = 2;
                        state_timer = 0.0f;
                        audio.PlayCue(19);
                    }
                    else if (input.PushedBack())
                    {
                        ui_manager[1].DestroyAll();
                        sub_state = 2;
                        state_timer = 0.0f;
                        audio.PlayCue(15);
                    }
                    break;
                //fade away
                case 2:
                    // state_timer is reset to 0 when sub_state 2 is entered and increased at the
                    // top of the next call. The switch back to the main menu therefore happens one
                    // frame later, provided FRAMETIME is above 0.
                    if (state_timer > 0.0f)
                    {
                        next_game_state = GameState.GS_MAIN_MENU;
                        sub_state = 0;
                        state_timer = 0.0f;
                    }
                    break;
            }
            MenuUpdate();
        }

        /// <summary>
        /// Survival modes follow the challenges in the numbering. Row n stores challenge CHALLENGES
        /// + n and shows scoreboard CHALLENGES + 1 + n, because board 0 is waves mode and boards 1
        /// to CHALLENGES are the challenges.
        /// </summary>
        public void SurvivalSelectUpdate()
        {
            // A mouse-driven change of row sends the scoreboard back to its first page for the new
            // mode.
            if (sub_state == 1 && MouseSelectUpdate())
            {
                sb_page = 0;
                LoadSBData(sb_page, menu_selection + 1 + CHALLENGES);
            }

            Vector2 spawn = SCREEN_CENTER;


            state_timer += FRAMETIME;
            switch (sub_state)
            {
                case 0:
                    if (state_timer > 0.25f)
                    {
                        // Leaves challenge inside the survival range: values below CHALLENGES are
                        // raised to it. menu_selection falls back to 0 if it is outside 0 to
                        // SURVIVALS-1.
                        if (challenge < CHALLENGES)
                        {
                            challenge = CHALLENGES;
                        }
                        menu_selection = challenge - CHALLENGES;
                        if (menu_selection < 0 || menu_selection > SURVIVALS - 1)
                        {
                            menu_selection = 0;
                        }
                        ui_manager[1].CreateUIElement(spawn - Vector2.up * 30.0f, 7000, UIElementType.SURVIVAL_SELECT);
                        sub_state = 1;

                        sb_page = 0;
                        LoadSBData(sb_page, menu_selection + 1 + CHALLENGES);

                        // Reloads challenge scores only once per visit, during setup.
                        LoadChallengeScores();
                    }
                    // This call sits outside the timer check, so it runs on every frame of the
                    // setup wait.
                    audio.PlayMusic(0);
                    break;
                case 1:
                    if (input.PushedUp())
                    {
                        // Up and down move menu_selection through SelectNextChallenge, then reload
                        // page 0 of the board for the new row.
                        SelectNextChallenge(true);

                        sb_page = 0;
                        LoadSBData(sb_page, menu_selection + 1 + CHALLENGES);
                        audio.PlayCue(17);
                    }
                    else if (input.PushedDown())
                    {
                        SelectNextChallenge(false);

                        sb_page = 0;
                        LoadSBData(sb_page, menu_selection + 1 + CHALLENGES);
                        audio.PlayCue(17);
                    }
                    else if (input.PushedSelect())
                    {
                        // survival is already true here; the main menu set it before entering this
                        // screen. DifficultySelectUpdate uses it to route back here.
                        challenge = CHALLENGES + menu_selection;
                        sub_state = 2;
                        audio.PlayCue(19);
                    }
                    else if (input.PushedBack())
                    {
                        next_game_state = GameState.GS_MAIN_MENU;
                        sub_state = 0;
                        state_timer = 0.0f;

                        audio.PlayCue(15);

                        ui_manager[1].DestroyAll();
                    }
                    else if (input.PushedLeft())
                    {
                        // Left pages backward and right pages forward. NextScoreboardPage changes
                        // only sb_page, so LoadSBData must follow it to refresh the rows.
                        NextScoreboardPage(true, menu_selection + 1 + CHALLENGES);
                        LoadSBData(sb_page, menu_selection + 1 + CHALLENGES);
                        audio.PlayCue(18);
                    }
                    else if (input.PushedRight())
                    {
                        NextScoreboardPage(false, menu_selection + 1 + CHALLENGES);
                        LoadSBData(sb_page, menu_selection + 1 + CHALLENGES);
                        audio.PlayCue(18);
                    }
                    else if (Input.GetKeyDown(KeyCode.Tab))
                    {
                        // Cycles the source of the scoreboard 0, 1, 2, 0: 0 is the local table and
                        // 1 and 2 are the two online boards in LoadSBData. Changing source always
                        // goes back to page 0.
                        sb_state = (sb_state + 1) % (1 + 2);
                        sb_page = 0;
                        LoadSBData(sb_page, menu_selection + 1 + CHALLENGES);
                        audio.PlayCue(19);
                    }
                    break;
                //fade away
                case 2:
                    // Hands over to difficulty select one frame later and destroys this screen's
                    // UI.
                    if (state_timer > 0.0f)
                    {
                        next_game_state = GameState.GS_DIFFICULTY_SELECT;
                        sub_state = 0;
                        state_timer = 0.0f;

                        ui_manager[1].DestroyAll();
                    }
                    break;
            }
            MenuUpdate();
        }

        /// <summary>
        /// Hub menu with six rows: waves, challenges, survival, achievements, options and quit.
        /// Each row sets the mode fields the later screens read, then leaves through sub_state 0
        /// and next_game_state. Row 5 instead fades for 0.5 s and quits.
        /// </summary>
        public void MainMenuUpdate()
        {
            if (sub_state == 1)
            {
                MouseSelectUpdate();
            }

            Vector2 spawn = Vector2.zero;


            state_timer += FRAMETIME;
            switch (sub_state)
            {
                case 0:
                    if (state_timer > 0.25f)
                    {
                        // These lines rebuild the title elements only if they are missing, then
                        // add the menu itself.
                        spawn = SCREEN_CENTER;
                        if (!ui_manager[1].TypeExists(UIElementType.RALVELIA))
                        {
                            ui_manager[1].CreateUIElement(spawn, 4000, UIElementType.RALVELIA);

                        }

                        spawn = SCREEN_CENTER - Vector2.up * 150.0f + Vector2.right * 10;
                        if (!ui_manager[1].TypeExists(UIElementType.FIREBALL))
                        {
                            ui_manager[1].CreateUIElement(spawn, 7000, UIElementType.FIREBALL);
                        }

                        spawn = SCREEN_CENTER - Vector2.up * 10;
                        menu_ui = ui_manager[1].CreateUIElement(spawn, 4000, UIElementType.MAIN_MENU);
                        // Every new run from here starts with one player.
                        player_manager.num_players = 1;
                        sub_state = 1;
                        menu_state = 0;
                        menu_selection = 0;
                    }
                    audio.PlayMusic(0);
                    break;
                case 1:

                    switch (menu_state)
                    {
                        case 0:
                            if (input.PushedUp())
                            {
                                // Up and down wrap over six rows; for example, up from 0 gives (0
                                // + 5) % 6 = 5.
                                menu_selection = (menu_selection + 5) % 6;
                                audio.PlayCue(17);
                            }
                            else if (input.PushedDown())
                            {
                                menu_selection = (menu_selection + 1) % 6;
                                audio.PlayCue(17);
                            }
                            else if (input.PushedSelect())
                            {
                                switch (menu_selection)
                                {
                                    case 0:
                                        // challenge = -1 marks waves mode, which
                                        // DifficultySelectUpdate and EndingUpdate use to choose
                                        // where to return. Each new waves run starts from wave_num
                                        // 1.
                                        wave_num = 1;
                                        challenge = -1;

                                        survival = false;

                                        sub_state = 0;
                                        state_timer = 0.0f;

                                        ui_manager[1].DestroyAll();

                                        next_game_state = GameState.GS_WAVES_SELECT;

                                        audio.PlayCue(19);
                                        break;
                                    case 1:
                                        // Challenges start from challenge 0, and
                                        // ChallengeSelectUpdate clamps it into range.
                                        challenge = 0;

                                        survival = false;

                                        sub_state = 0;
                                        state_timer = 0.0f;

                                        ui_manager[1].DestroyAll();

                                        next_game_state = GameState.GS_CHALLENGE_SELECT;

                                        audio.PlayCue(19);
                                        break;
                                    case 2:
                                        // Survival starts at the first survival index, CHALLENGES,
                                        // and sets survival so difficulty select can route back
                                        // correctly.
                                        challenge = CHALLENGES;

                                        survival = true;

                                        sub_state = 0;
                                        state_timer = 0.0f;

                                        ui_manager[1].DestroyAll();

                                        next_game_state = GameState.GS_SURVIVAL_SELECT;

                                        audio.PlayCue(19);
                                        break;
                                    case 3:
                                        sub_state = 0;
                                        state_timer = 0.0f;

                                        ui_manager[1].DestroyAll();

                                        next_game_state = GameState.GS_ACHIEVEMENTS;

                                        audio.PlayCue(19);
                                        break;
                                    case 4:
                                        sub_state = 0;
                                        state_timer = 0.0f;

                                        ui_manager[1].DestroyAll();

                                        next_game_state = GameState.GS_OPTIONS;

                                        audio.PlayCue(19);
                                        break;
                                    // The menu is destroyed and the quit waits in sub_state 2,
                                    // without going through next_game_state.
                                    case 5:
                                        ui_manager[1].DestroyAll();
                                        audio.PlayCue(19);
                                        sub_state = 2;
                                        state_timer = 0.0f;
                                        break;
                                }
                            }
                            break;
                        case 1:
                            // Menu_state 1 and 2 step through how_to_play_stage. Menu_state is
                            // reset to 0 at setup.
                            if (input.PushedSelect())
                            {
                                menu_state = 2;
                                how_to_play_stage = 1;
                                audio.PlayCue(19);
                            }
                            break;
                        case 2:
                            if (input.PushedSelect())
                            {
                                // Returns to setup without resetting state_timer. Since the timer
                                // is already past 0.25, the main menu is rebuilt on the next frame
                                // with menu_state 0.
                                sub_state = 0;
                                ui_manager[1].DestroyAll();
                                audio.PlayCue(19);
                            }
                            else if (input.PushedBack())
                            {
                                how_to_play_stage = 0;
                                menu_state = 1;
                                audio.PlayCue(15);
                            }
                            break;
                    }
                    break;
                case 2:
                    if (state_timer > 0.5f)
                    {
                        // Application.Quit takes effect in a built player; inside the Unity editor
                        // it does nothing.
                        Application.Quit();
                    }
                    break;
            }

            MenuUpdate();
        }

        /// <summary>
        /// Fills the ten visible scoreboard rows for board sb. With sb_state 0 they are copied at
        /// once from the local tables in stats. With any other sb_state the online leaderboard
        /// request is handed to game_manager.
        /// </summary>
        public void LoadSBData(int page, int sb)
        {
            if (sb_state == 0)
            {
                for (int i = 0; i < 10; ++i)
                {
                    // Each board takes a block of Stats.MAX_LOCALS entries in the flat arrays. For
                    // example, board 2, page 1, row 3 reads index 2 * MAX_LOCALS + 13.
                    sb_scores[i] = stats.local_scores[sb * Stats.MAX_LOCALS + page * 10 + i];
                    sb_extras[i] = stats.local_extras[sb * Stats.MAX_LOCALS + page * 10 + i];
                    sb_names[i] = stats.local_names[sb * Stats.MAX_LOCALS + page * 10 + i];
                }
                // Clears sb_status, which is used only on the online path.
                sb_status = string.Empty;
            }
            else
            {
                // Passes sb_state - 1 (0 or 1) as the online board and uses sb_page rather than
                // the page argument. Every caller here passes sb_page, so the two match.
                game_manager.LeaderboardRetrive(sb, sb_state - 1, sb_page);
            }
        }

        /// <summary>
        /// Chooses the starting wave for waves mode. It lists waves 1 to 8 as rows 0 to 7, lets the
        /// player pick only unlocked ones, and always shows scoreboard 0.
        /// </summary>
        public void WaveSelectUpdate()
        {
            if (sub_state == 1)
            {
                MouseSelectUpdate();
            }

            Vector2 spawn = SCREEN_CENTER;


            state_timer += FRAMETIME;
            switch (sub_state)
            {
                case 0:
                    if (state_timer > 0.25f)
                    {
                        // This range check is overwritten a few lines down, because menu_selection
                        // always ends up as wave_num - 1, the last chosen wave or 1 from the main
                        // menu.
                        if (menu_selection < 0 || menu_selection > stats.high_wave_unlocked)
                        {
                            menu_selection = 0;
                        }
                        ui_manager[1].CreateUIElement(spawn - Vector2.up * 30.0f, 7000, UIElementType.WAVE_SELECT);
                        sub_state = 1;

                        sb_page = 0;
                        menu_selection = wave_num - 1;
                        LoadSBData(sb_page, 0);
                    }
                    audio.PlayMusic(0);
                    break;
                case 1:
                    if (input.PushedUp())
                    {
                        // SelectNextWave skips rows above stats.high_wave_unlocked, so only
                        // unlocked waves can be highlighted with the keys.
                        SelectNextWave(true);
                        audio.PlayCue(17);
                    }
                    else if (input.PushedDown())
                    {
                        SelectNextWave(false);
                        audio.PlayCue(17);
                    }
                    else if (input.PushedSelect())
                    {
                        challenge = -1;
                        // Rows are 0-based and waves are 1-based, so row 0 starts wave 1.
                        // challenge = -1 keeps this run in waves mode.
                        wave_num = menu_selection + 1;
                        sub_state = 2;
                        audio.PlayCue(19);
                    }
                    else if (input.PushedBack())
                    {
                        next_game_state = GameState.GS_MAIN_MENU;
                        sub_state = 0;
                        state_timer = 0.0f;

                        audio.PlayCue(15);

                        ui_manager[1].DestroyAll();
                    }
                    else if (input.PushedLeft())
                    {
                        // Waves mode always uses scoreboard 0, for both paging and Tab.
                        NextScoreboardPage(true, 0);
                        LoadSBData(sb_page, 0);
                        audio.PlayCue(18);
                    }
                    else if (input.PushedRight())
                    {
                        NextScoreboardPage(false, 0);
                        LoadSBData(sb_page, 0);
                        audio.PlayCue(18);
                    }
                    else if (Input.GetKeyDown(KeyCode.Tab))
                    {
                        sb_state = (sb_state + 1) % (1 + 2);
                        sb_page = 0;
                        LoadSBData(sb_page, 0);
                        audio.PlayCue(19);
                    }
                    break;
                //fade away
                case 2:
                    if (state_timer > 0.0f)
                    {
                        next_game_state = GameState.GS_DIFFICULTY_SELECT;
                        sub_state = 0;
                        state_timer = 0.0f;

                        ui_manager[1].DestroyAll();
                    }
                    break;
            }
            MenuUpdate();
        }

        /// <summary>
        /// Moves sb_page one page with wraparound. The page count depends on the source: local
        /// boards use ten ranks per page, and online boards use sb_last_page. There is always at
        /// least one page, so the modulo never divides by zero.
        /// </summary>
        public void NextScoreboardPage(bool prev, int sb)
        {
            int total_pages = 1;
            switch (sb_state)
            {
                case 0:
                    // The page count is rounded up. For example, a worst rank of 23 gives (23 + 9)
                    // / 10 = 3 pages, and a rank of 0 still gives 1.
                    total_pages = Mathf.Max(1, (stats.GetWorstScoreRank(sb) + 9) / 10);
                    break;
                case 1:
                case 2:
                    // sb_last_page is the index of the last online page, so the count is one more.
                    total_pages = Mathf.Max(1, sb_last_page + 1);
                    break;
            }

            if (prev)
            {
                // Adding total_pages - 1 steps back with wraparound. For example, page 0 of 3
                // becomes (0 + 2) % 3 = 2.
                sb_page = (sb_page + (total_pages - 1)) % total_pages;
            }
            else
            {
                sb_page = (sb_page + 1) % total_pages;
            }
        }

        /// <summary>
        /// Steps menu_selection through 8 wave rows with wraparound and calls itself again while it
        /// lands above stats.high_wave_unlocked. For example, with high_wave_unlocked 3 and row 0,
        /// going up visits 7, 6, 5 and 4 and stops at 3. The recursion ends as long as
        /// high_wave_unlocked is at least 0.
        /// </summary>
        public void SelectNextWave(bool prev)
        {
            if (prev)
            {
                menu_selection = (menu_selection + 7) % 8;
            }
            else
            {
                menu_selection = (menu_selection + 1) % 8;
            }

            if (menu_selection > stats.high_wave_unlocked)
            {
                SelectNextWave(prev);
            }
        }

        /// <summary>
        /// Challenge picker. Row n is challenge n and shows scoreboard n + 1, because board 0
        /// belongs to waves mode. It leaves to difficulty select, or back to the main menu.
        /// </summary>
        public void ChallengeSelectUpdate()
        {
            if (sub_state == 1 && MouseSelectUpdate())
            {
                sb_page = 0;
                LoadSBData(sb_page, menu_selection + 1);
            }

            Vector2 spawn = SCREEN_CENTER;


            state_timer += FRAMETIME;
            switch (sub_state)
            {
                case 0:
                    if (state_timer > 0.25f)
                    {
                        // Leaves challenge in range. A waves value of -1 becomes 0, and
                        // menu_selection falls back to 0 if it is outside 0 to CHALLENGES-1.
                        if (challenge < 0)
                        {
                            challenge = 0;
                        }
                        menu_selection = challenge;
                        if (menu_selection < 0 || menu_selection > CHALLENGES - 1)
                        {
                            menu_selection = 0;
                        }
                        ui_manager[1].CreateUIElement(spawn - Vector2.up * 30.0f, 7000, UIElementType.CHALLENGE_SELECT);
                        sub_state = 1;

                        sb_page = 0;
                        LoadSBData(sb_page, menu_selection + 1);

                        LoadChallengeScores();
                    }
                    audio.PlayMusic(0);
                    break;
                case 1:
                    if (input.PushedUp())
                    {
                        SelectNextChallenge(true);

                        sb_page = 0;
                        LoadSBData(sb_page, menu_selection + 1);
                        audio.PlayCue(17);
                    }
                    else if (input.PushedDown())
                    {
                        SelectNextChallenge(false);

                        sb_page = 0;
                        LoadSBData(sb_page, menu_selection + 1);
                        audio.PlayCue(17);
                    }
                    else if (input.PushedSelect())
                    {
                        // survival stays as the main menu set it (false for this path), so
                        // difficulty select routes back to this screen.
                        challenge = menu_selection;
                        sub_state = 2;
                        audio.PlayCue(19);
                    }
                    else if (input.PushedBack())
                    {
                        next_game_state = GameState.GS_MAIN_MENU;
                        sub_state = 0;
                        state_timer = 0.0f;

                        audio.PlayCue(15);

                        ui_manager[1].DestroyAll();
                    }
                    else if (input.PushedLeft())
                    {
                        NextScoreboardPage(true, menu_selection + 1);
                        LoadSBData(sb_page, menu_selection + 1);
                        audio.PlayCue(18);
                    }
                    else if (input.PushedRight())
                    {
                        NextScoreboardPage(false, menu_selection + 1);
                        LoadSBData(sb_page, menu_selection + 1);
                        audio.PlayCue(18);
                    }
                    else if (Input.GetKeyDown(KeyCode.Tab))
                    {
                        sb_state = (sb_state + 1) % (1 + 2);
                        sb_page = 0;
                        LoadSBData(sb_page, menu_selection + 1);
                        audio.PlayCue(19);
                    }
                    break;
                //fade away
                case 2:
                    if (state_timer > 0.0f)
                    {
                        next_game_state = GameState.GS_DIFFICULTY_SELECT;
                        sub_state = 0;
                        state_timer = 0.0f;
                        ui_manager[1].DestroyAll();
                    }
                    break;
            }
            MenuUpdate();
        }

        /// <summary>
        /// Moves menu_selection one row through 0 to CHALLENGES-1 with wraparound. Adding
        /// CHALLENGES - 1 steps back, so row 0 goes to CHALLENGES - 1.
        /// </summary>
        public void SelectNextChallenge(bool prev)
        {
            if (prev)
            {
                menu_selection = (menu_selection + (CHALLENGES - 1)) % CHALLENGES;
            }
            else
            {
                menu_selection = (menu_selection + 1) % CHALLENGES;
            }
        }

        /// <summary>
        /// Two-row choice whose result is stored in practice. Back returns to whichever select
        /// screen started the run, and select enters gameplay on the next frame.
        /// </summary>
        public void DifficultySelectUpdate()
        {
            if (sub_state == 1)
            {
                MouseSelectUpdate();
            }

            Vector2 spawn = SCREEN_CENTER;


            state_timer += FRAMETIME;
            switch (sub_state)
            {
                case 0:
                    if (state_timer > 0.25f)
                    {
                        menu_selection = 0;
                        ui_manager[1].CreateUIElement(spawn, 7000, UIElementType.DIFFICULTY_SELECT);
                        sub_state = 1;
                    }
                    break;
                case 1:
                    if (input.PushedUp())
                    {
                        // With only rows 0 and 1, both up and down flip the row, because 1 - 0 = 1
                        // and 1 - 1 = 0.
                        menu_selection = 1 - menu_selection;
                        audio.PlayCue(17);
                    }
                    else if (input.PushedDown())
                    {
                        menu_selection = 1 - menu_selection;
                        audio.PlayCue(17);
                    }
                    else if (input.PushedBack())
                    {
                        sub_state = 0;
                        state_timer = 0.0f;
                        ui_manager[1].DestroyAll();
                        // Routes back using the mode fields: challenge -1 goes to wave select,
                        // otherwise survival picks between the survival and challenge selects.
                        next_game_state = (challenge > -1) ? (survival ? GameState.GS_SURVIVAL_SELECT : GameState.GS_CHALLENGE_SELECT) : GameState.GS_WAVES_SELECT;
                        audio.PlayCue(15);
                    }
                    else if (input.PushedSelect())
                    {
                        // Row 1 turns practice on and row 0 turns it off, so the flag is rewritten
                        // on every start.
                        practice = (menu_selection == 1);
                        sub_state = 2;
                        audio.PlayCue(19);
                    }
                    break;
                //fade away
                case 2:
                    // Unlike the other menus, this leaves at once with no timer check. It also
                    // sets bg_flash and clears paused so gameplay starts unpaused.
                    next_game_state = GameState.GS_GAMEPLAY;
                    sub_state = 0;
                    state_timer = 0.0f;
                    bg_flash = 1.0f;
                    paused = false;
                    ui_manager[1].DestroyAll();
                    break;
            }
            MenuUpdate();
        }

        /// <summary>
        /// Credits sequence. Case 0 sets up the music and fade, case 2 schedules every credit line
        /// in one frame, case 3 waits until the last line is done, and case 4 fades out and returns
        /// to a select screen. Select skips from case 3 straight to the fade.
        /// </summary>
        public void EndingUpdate()
        {
            Vector2 spawn = SCREEN_CENTER;


            state_timer += FRAMETIME;
            switch (sub_state)
            {
                //setup credits
                case 0:
                    ui_manager[1].DestroyAll();
                    // Goes straight from 0 to 2; there is no case 1 here.
                    sub_state = 2;
                    state_timer = 0.0f;
                    audio.PlayMusic(1);
                    ending_fade = 0.0f;
                    bg_flash = 1.0f;
                    break;
                case 2:
                    // credit_timer collects the delays, so each line's start time is the sum of
                    // all delays so far. Here the lines start at 0, 1.5, 6.0, 7.5, 12.0, 13.5,
                    // 18.0, 19.5, 21.0, 22.5, 24.0, 25.5 and 30.0 seconds.
                    credit_timer = 0.0f;

                    AddCredit("RALVELIA", 0.0f);

                    AddCreditTitle("Fireball", 1.5f);

                    AddCreditTitle("Developed by", 4.5f);
                    AddCredit("Sam Porter", 1.5f);

                    AddCreditTitle("Special Thanks", 4.5f);
                    AddCredit("Mara, Ivy, and Ruth", 1.5f);

                    AddCreditTitle("Playtesters", 4.5f);
                    AddCredit("Dale Porter", 1.5f);
                    AddCredit("Mara Porter", 1.5f);
                    AddCredit("Ned Barlow", 1.5f);
                    AddCredit("R Whitfield", 1.5f);
                    AddCredit("Paul Ostrander", 1.5f);

                    AddCredit("Thanks for Playing!", 4.5f);

                    sub_state = 3;
                    state_timer = 0.0f;
                    break;
                case 3:
                    // Waits 7 s past the last start time, 37 s in total with the schedule above.
                    // Each line is set to end 8 s after it starts.
                    if (state_timer > credit_timer + 7.0f)
                    {
                        sub_state = 4;
                        state_timer = 0.0f;

                        ui_manager[1].DestroyAll();
                    }
                    break;
                case 4:
                    // Over one second, ending_fade falls from 1 to 0 while fade_fill rises from 0
                    // to 1. Both are driven by state_timer.
                    ending_fade = Mathf.Max(0.0f, 1.0f - (state_timer));
                    fade_fill = state_timer;
                    if (state_timer >= 1.0f)
                    {
                        // Waves runs (challenge below 0) return to wave select. Any challenge of 0
                        // or more returns to challenge select.
                        if (challenge < 0)
                        {
                            next_game_state = GameState.GS_WAVES_SELECT;
                        }
                        else
                        {
                            next_game_state = GameState.GS_CHALLENGE_SELECT;
                        }
                        state_timer = 0.0f;
                        sub_state = 0;
                        bg_flash = 1.0f;
                    }
                    break;
            }

            // This is checked after the switch, so on a frame where case 3 has just timed out, the
            // sub_state is already 4 and the press is ignored.
            if (input.PushedSelect() && sub_state == 3)
            {
                state_timer = 0.0f;
                sub_state = 4;

                ui_manager[1].DestroyAll();
            }
            MenuUpdate();
        }


        /// <summary>
        /// Adds a heading line and moves the shared credit_timer forward. The new element starts at
        /// the total time so far (anim_state4) and is timed out 8 s later.
        /// </summary>
        public void AddCreditTitle(string s, float delay)
        {
            credit_timer += delay;
            int index = ui_manager[1].CreateUIElement(SCREEN_CENTER + Vector2.up * 200.0f, 7500, UIElementType.CREDIT_TITLE, s);
            ui_manager[1].ui_element[index].anim_state4 = credit_timer;
            ui_manager[1].ui_element[index].death_timer = credit_timer + 8.0f;
        }

        /// <summary>
        /// Same as AddCreditTitle except for the element type, so titles and names share one
        /// timeline.
        /// </summary>
        public void AddCredit(string s, float delay)
        {
            credit_timer += delay;
            int index = ui_manager[1].CreateUIElement(SCREEN_CENTER + Vector2.up * 200.0f, 7500, UIElementType.CREDIT, s);
            ui_manager[1].ui_element[index].anim_state4 = credit_timer;
            ui_manager[1].ui_element[index].death_timer = credit_timer + 8.0f;
        }


        /// <summary>
        /// Shared tail of every menu handler: it updates the camera, the three UI managers and the
        /// background.
        /// </summary>
        public void MenuUpdate()
        {
            camera.Update();
            ui_manager[0].Update(true);

            ui_manager[1].Update(true);

            ui_manager[2].Update(true);

            //particles
            for (int i = 0; i < (int)ParticleType.NUM_PARTICLE_TYPES; ++i)
            {
                // Menus show no particles, so every particle of every type is removed each menu
                // frame.
                particle_manager[i].DestroyAll();
            }
            BackgroundUpdate();
        }

        /// <summary>
        /// Empties every manager, resets the cells and zeroes all score, combo and wave counters,
        /// so the next run starts from a blank field.
        /// </summary>
        public void ResetGameplay(bool all)
        {
            ui_manager[0].DestroyAll();
            ui_manager[1].DestroyAll();
            ui_manager[2].DestroyAll();
            player_manager.DestroyAll();
            enemy_manager.DestroyAll();
            item_manager.DestroyAll();
            cell_manager.ResetCells();
            for (int i = 0; i < (int)ParticleType.NUM_PARTICLE_TYPES; ++i)
            {
                particle_manager[i].DestroyAll();
            }
            // These counters are reset together with the managers, so a run never starts with
            // leftover score or combo totals.
            enemies_killed = 0;
            score_recent = 0L;
            score_total = 0L;
            sparks = 0;
            combo_biggest = 0;

            combos_10plus = 0;
            combos_50plus = 0;

            wave_timer = 0.0f;

            // Clears the recent-combo record after the counters, so no combo from the last run
            // carries over.
            ClearRecentCombos();
        }
    }
}
