/*
 * Turns raw Unity input into per-frame hold counters and press tests for the game. Update must run
 * once per frame. It first moves the aim point or the mouse cursor stored in RGame. It then raises
 * each counter by one while its keys, stick or buttons are held, and zeroes it on release. The
 * Pushed methods read those counters, so a value of 1 means the first frame of a press. Update
 * also writes which device is in use back to RGame. The gamepad key codes can be switched between
 * layouts by the constructor or the Set methods.
 */
using UnityEngine;


namespace Ralvelia
{
	//--------------------------------------------------------------------------
	// InputManager class
	//
	// contains all input variables for the player
  //
	public class InputManager
	{
    //
    // ints for button press length, using this, we can count how long a button
    // has been pressed for
    //
    public int count_move_up;
    public int count_move_down;
    public int count_move_left;
    public int count_move_right;

    /// <summary>
    /// Menu counters also accept the left stick past half deflection; the move counters above read
    /// only the keyboard.
    /// </summary>
    public int count_menu_up;
    public int count_menu_down;
    public int count_menu_left;
    public int count_menu_right;
    
    /// <summary>
    /// count_turbo is driven by the keyboard and gamepad select keys, count_mouse_turbo by the
    /// mouse turbo button; PushingTurbo reports true while either is above 0.
    /// </summary>
    public int count_turbo;
    public int count_select;
    public int count_back;
    public int count_pause;

    public int count_mouse_turbo;




    //
    // game
    //
    RGame game;


    //
    // axis names
    //
    public string left_x_axis = "Axis1";
    /// <summary>
    /// Axis names passed to Input.GetAxis; they must match axes defined in the project's input
    /// settings.
    /// </summary>
    public string left_y_axis = "Axis2";

    //
    // key codes
    //
    public KeyCode kc_kb_up1 = KeyCode.UpArrow;
    public KeyCode kc_kb_down1 = KeyCode.DownArrow;
    public KeyCode kc_kb_left1 = KeyCode.LeftArrow;
    public KeyCode kc_kb_right1 = KeyCode.RightArrow;

    public KeyCode kc_kb_up2 = KeyCode.W;
    public KeyCode kc_kb_down2 = KeyCode.S;
    public KeyCode kc_kb_left2 = KeyCode.A;
    public KeyCode kc_kb_right2 = KeyCode.D;

    //
    // gamepad normal keycodes
    //
    public KeyCode kc_gp_select1 = KeyCode.JoystickButton0;
    public KeyCode kc_gp_select2 = KeyCode.JoystickButton4;
    public KeyCode kc_gp_select3 = KeyCode.JoystickButton5;

    public KeyCode kc_gp_back = KeyCode.JoystickButton1;
    public KeyCode kc_gp_pause = KeyCode.JoystickButton7;

    //
    // keyboard keycodes
    //
    public KeyCode kc_kb_select1 = KeyCode.Return;
    public KeyCode kc_kb_select2 = KeyCode.Space;
    public KeyCode kc_kb_select3 = KeyCode.LeftControl;
    public KeyCode kc_kb_back = KeyCode.Escape;


    //
    // mouse keycodes
    //
    public KeyCode kc_ms_select = KeyCode.Mouse0;
    /// <summary>
    /// Mouse select and mouse turbo both default to the left button, so one click feeds both the
    /// select and the mouse turbo counters.
    /// </summary>
    public KeyCode kc_ms_turbo = KeyCode.Mouse0;
    public KeyCode kc_ms_back = KeyCode.Mouse1;


    //
    // constructor
    //
    public InputManager( RGame g )
    {
      // The game reference must already hold game_manager, since the mac check below reads it.
      game = g;

      //
      // mac button layout
      //
      if ( game.game_manager.mac )
      {
        // On mac the gamepad buttons are remapped for select, back and pause; a later call to
        // SetGamepad360 or SetGamepadLogitech overwrites this.
        kc_gp_select1 = KeyCode.JoystickButton16;
        kc_gp_select2 = KeyCode.JoystickButton13;
        kc_gp_select3 = KeyCode.JoystickButton14;

        kc_gp_back = KeyCode.JoystickButton17;
        kc_gp_pause = KeyCode.JoystickButton9;
      }
    }


    //
    // reset gamepad keys
    //
    public void SetGamepad360()
    {
      //
      // pc 360 normal
      //
      kc_gp_select1 = KeyCode.JoystickButton0;
      // Same codes as the field initializers, so this undoes a mac or Logitech remap.
      kc_gp_select2 = KeyCode.JoystickButton4;
      kc_gp_select3 = KeyCode.JoystickButton5;

      kc_gp_back = KeyCode.JoystickButton1;
      kc_gp_pause = KeyCode.JoystickButton7;
    }

    //
    // reset gamepad keys
    //
    public void SetGamepadLogitech()
    {
      //
      // pc logitech normal
      //
      kc_gp_select1 = KeyCode.JoystickButton1;
      kc_gp_select2 = KeyCode.JoystickButton5;
      kc_gp_select3 = KeyCode.JoystickButton4;

      kc_gp_back = KeyCode.JoystickButton2;
      kc_gp_pause = KeyCode.JoystickButton9;
    }


    //
    // update all input var
    //
    public void Update()
    {
      //
      // update the mouse position and get the new aim position
      //
      if ( game.mouse_locked )
      {
        // With the mouse locked, the mouse delta moves the aim point, scaled by (aim_sensitivity +
        // 1) * 0.75: with sensitivity 1, a delta of 2 moves it 3 units. Y is subtracted, so the
        // aim's y grows as the mouse moves down.
        game.aim_pos.x += Input.GetAxis("Mouse X")*(game.aim_sensitivity + 1)*0.75f;
        game.aim_pos.y -= Input.GetAxis("Mouse Y")*(game.aim_sensitivity + 1)*0.75f;

        // Clamps the aim point to a circle of radius aim_max while keeping its direction.
        if ( game.aim_pos.magnitude > game.aim_max )
        {
          game.aim_pos.Normalize();
          game.aim_pos = game.aim_pos*game.aim_max;
        }
      }
      else
      {
        Vector2 old_mouse = game.mouse_position;

        // With the mouse unlocked, a ray from the cursor through the overlay camera is cast onto
        // the box collider, and the hit point with y negated becomes the cursor position. On a
        // miss, mouse_position and mouse_moved keep last frame's values.
        if( game.game_manager.box.Raycast( game.game_manager.overlay_camera.camera.ScreenPointToRay( Input.mousePosition ), out game.raycast_hit, Mathf.Infinity ) )
        {
          game.mouse_position.x = game.raycast_hit.point.x;
          game.mouse_position.y = -game.raycast_hit.point.y;

          if ( game.mouse_position != old_mouse ) game.mouse_moved = true; else game.mouse_moved = false;
        }
      }


      //
      // update up button
      //
      if ( Input.GetAxis( left_y_axis ) < -0.5f || Input.GetKey( kc_kb_up1 ) || Input.GetKey( kc_kb_up2 ) )
      {
        // Counters grow while held and drop to 0 on release; stick y below -0.5 counts as up, so
        // the stick has a dead zone of 0.5 each way.
        count_menu_up += 1;
      }
      else
      {
        count_menu_up = 0;
      }
      //
      // down button
      //
      if ( Input.GetAxis( left_y_axis ) > 0.5f || Input.GetKey( kc_kb_down1 ) || Input.GetKey( kc_kb_down2 ) )
      {
        count_menu_down += 1;
      }
      else
      {
        count_menu_down = 0;
      }
      //
      // right button
      //
      if ( Input.GetAxis( left_x_axis ) > 0.5f || Input.GetKey( kc_kb_right1 ) || Input.GetKey( kc_kb_right2 ) )
      {
        count_menu_right += 1;
      }
      else
      {
        count_menu_right = 0;
      }
      //
      // left button
      //
      if ( Input.GetAxis( left_x_axis ) < -0.5f || Input.GetKey( kc_kb_left1 ) || Input.GetKey( kc_kb_left2 ) )
      {
        count_menu_left += 1;
      }
      else
      {
        count_menu_left = 0;
      }
      //
      // up
      //
      if ( Input.GetKey( kc_kb_up1 ) || Input.GetKey( kc_kb_up2 ) )
      {
        count_move_up += 1;
      }
      else
      {
        count_move_up = 0;
      }
      //
      // down button
      //
      if ( Input.GetKey( kc_kb_down1 ) || Input.GetKey( kc_kb_down2 ) )
      {
        count_move_down += 1;
      }
      else
      {
        count_move_down = 0;
      }
      //
      // right button
      //
      if ( Input.GetKey( kc_kb_right1 ) || Input.GetKey( kc_kb_right2) )
      {
        count_move_right += 1;
      }
      else
      {
        count_move_right = 0;
      }
      //
      // left button
      //
      if ( Input.GetKey( kc_kb_left1 ) || Input.GetKey( kc_kb_left2) )
      {
        count_move_left += 1;
      }
      else
      {
        count_move_left = 0;
      }
      //
      // back
      //
      if ( Input.GetKey( kc_gp_back ) || Input.GetKey( kc_kb_back ) || Input.GetKey( kc_ms_back ) )
      {
        count_back += 1;
      }
      else
      {
        count_back = 0;
      }
      //
      // pause
      //
      if ( Input.GetKey( kc_gp_pause ) )
      {
        count_pause += 1;
      }
      else
      {
        count_pause = 0;
      }

      //
      // select button
      //
      if ( Input.GetKey( kc_gp_select1 ) || Input.GetKey( kc_gp_select2 ) || Input.GetKey( kc_gp_select3 )
        || Input.GetKey( kc_kb_select1 ) || Input.GetKey( kc_kb_select2 ) || Input.GetKey( kc_kb_select3 ) 
        || (( Input.GetKey( kc_ms_select ) || Input.GetKey( kc_ms_turbo ) ) && game.mouse_menu_selection > -1 ) )
      {
        // The mouse buttons count as select only while game.mouse_menu_selection is above -1.
        count_select += 1;
      }
      else
      {
        count_select = 0;
      }

      //
      // turbo button
      //
      if ( Input.GetKey( kc_gp_select1 ) || Input.GetKey( kc_gp_select2 ) || Input.GetKey( kc_gp_select3 )
        || Input.GetKey( kc_kb_select1 ) || Input.GetKey( kc_kb_select2 ) || Input.GetKey( kc_kb_select3 ) )
      {
        count_turbo += 1;
				// Keyboard or gamepad select marks the mouse as not in use. The mouse turbo check
				// below runs later, so if both are held in the same frame, using_mouse ends true.
				game.using_mouse = false;
      }
      else
      {
        count_turbo = 0;
      }

      //
      // mouse turbo
      //
      if ( Input.GetKey( kc_ms_turbo ) )
      {
        count_mouse_turbo += 1;
				game.using_mouse = true;
      }
      else
      {
        count_mouse_turbo = 0;
      }


      //
      // which input device is being used
      //
      if ( Input.GetKey( kc_gp_select1 ) || Input.GetKey( kc_gp_select2 ) || Input.GetKey( kc_gp_select3 ) || Input.GetKey( kc_gp_back ) )
      {
        // Gamepad keys win over keyboard and mouse when both are held. Keyboard or mouse switches
        // away from the gamepad in any state but GS_PROFILES. With nothing held, using_game_pad
        // keeps its value.
        game.using_game_pad = true;
      }
      else if ( Input.GetKey( kc_kb_select1 ) || Input.GetKey( kc_kb_select2 ) || Input.GetKey( kc_kb_select3 ) || Input.GetKey( kc_kb_back ) 
        || Input.GetKey( kc_ms_select ) || Input.GetKey( kc_ms_turbo ) )
      {
        if ( game.game_state != GameState.GS_PROFILES )
        {
          game.using_game_pad = false;
        }
      }

    }

    //
    // button push states
    //
    public bool PushedSelect()
    {
      // True only on the first frame of a press, since Update sets the counter to 1 then; holding
      // returns false after that.
      return count_select == 1;
    }

    public bool PushingTurbo()
    {
      return count_turbo > 0 || count_mouse_turbo > 0;
    }

    public bool PushedBack()
    {
      return count_back == 1;
    }

    public bool PushedPause()
    {
      // A fresh back press is also reported as a pause press.
      return count_pause == 1 || count_back == 1;
    }

    public bool PushedUp()
    {
      return count_menu_up == 1;
    }

    public bool PushedDown()
    {
      return count_menu_down == 1;
    }

    public bool PushedLeft()
    {
      return count_menu_left == 1;
    }

    public bool PushedRight()
    {
      return count_menu_right == 1;
    }
	
  }
}//end namespace Ralvelia
