/*
 * Items are short-lived pickups and hazards: sparks, super sparks and black holes. Create sets an
 * item up with per-type looks, timing and spawn effects. Update runs its motion, pulsing and a
 * two-stage lifetime. CollideWithPlayers handles pickup and the sparks' homing toward nearby
 * players. A black hole instead calls PullEverything each update to draw in, destroy or damage
 * enemies and players. Every removal goes through Destroy, which keeps the manager's num_items
 * count in step.
 */
using UnityEngine;

namespace Ralvelia
{
    public class Item : EntityBase
    {
        public int item_num;
        public int texture_index, texture_index2, texture_index3;
        public float alpha;
        public Color color, color2, color3, color4;
        public Vector2 scale, scale2;
        /// <summary>
        /// timer is the lifetime countdown. When it first drops below zero it is reset to 1 and
        /// counts down again as the fade-out alpha.
        /// </summary>
        public float pulse, pulse_out, fade_speed, timer;
        public ItemType type;
        public bool fade_die, alternate, flicker;
        public int attract_player = -1;
        public int button_id = -1;
        /// <summary>
        /// Homing speed that a spark builds up while a player is within attraction range. It is
        /// cleared when a player is out of range.
        /// </summary>
        public float accel;
        public Item(RGame g)
        {
            game = g;
        }
        /// <summary>
        /// p is the index of the collecting player, or -1 for a silent removal when the timer runs
        /// out. The alive check makes a second call do nothing, so num_items is never decremented
        /// twice for one item.
        /// </summary>
        public void Destroy(int p)
        {
            if (alive)
            {
                if (p>-1)
                {
                    switch (type)
                    {
                        case (ItemType.SUPERSPARK):                          
                            game.particle_manager[0].CreateBGExplosion(position, game.C_orange5, game.C_yellow5, 0.5f, 0.6f, 0.8f, 1f, 0.8f);
                            game.audio.PlayCuePos(9, position);
                            break;
                        case (ItemType.SPARK):                            
                            game.particle_manager[0].CreateBGExplosion(position, game.C_red4, game.C_orange4, 0.3f, 0.4f, 0.6f, 1, 0.3f);
                            game.particle_manager[5].CreateSimpleExplosion(position, 1, game.C_orange5, game.C_yellow5, Random.Range(0.06f, 0.08f), 0.003f, 0.004f, 3, 4, 2);
                            // The spark pickup sound plays only while game.sound_shield is below
                            // 1. Raising the counter silences any further spark pickup until
                            // something lowers it again.
                            if (game.sound_shield<1) 
                            {
                                game.audio.PlayCuePos(11, position);
                                game.sound_shield++;
                            }
                            break;
                    }
                }
                
                game.item_manager.num_items--;

                alive = false; 
            }
        }

        /// <summary>
        /// Resets every per-item field so nothing from an earlier Create carries over, then applies
        /// per-type settings. Types without a case keep the defaults set above.
        /// </summary>
        public void Create(Vector2 pos, int i_num, ItemType it) 
        {            
            position = pos;
            item_num = i_num;
            entity_num = item_num;
            size = 10;
            scale.x = scale.y = 0.3f;
            scale2.x = scale2.y = 0.3f;
            alpha = 0;
            timer = 0;
            type = it;
            rotation = 0;
            alive = true;
            fade_die = false;
            flicker = false;
            alternate = false;
            fade_speed = 2;
            pulse_out = 0;
            attract_player = -1;
            speed = 0;
            accel=0;
            movement = direction = Vector2.zero;

            

            switch (type)
            {
                case (ItemType.SUPERSPARK):
                    texture_index = 20;
                    texture_index2 = 18;
                    scale.x = scale.y = 0.04f;
                    scale2.x = scale2.y = 0.135f;

                    size = 45;
                    color = game.C_yellow5;
                    color2 = game.C_orange5;
                    color3 = game.C_orange6;
                    color4 = game.C_yellow6;
                    // A random pulse phase both desynchronises the rotation and spreads lifetimes,
                    // since the timer starts at 60 plus the same value.
                    pulse = Random.Range(0, RGame.DEGREES_360);
                    timer = 60 + pulse;
                    game.audio.PlayCuePos(10, position);
                    break;
                case (ItemType.SPARK):
                    texture_index = 20;
                    texture_index2 = 21;
                    scale.x = scale.y = 0.12f;
                    scale2.x = scale2.y = 0.055f;

                    size = 14;
                    color = game.C_yellow6;
                    color2 = game.C_orange4;
                    color3 = game.C_red4;
                    color4 = game.C_orange5;
                    // The phase comes from item_num, so sparks created together differ. For
                    // example, item_num 3 gives pulse 3 when DEGREES_360 is larger, which means
                    // timer 11.5 and a launch speed of 3.5 in a random direction.
                    pulse = item_num % RGame.DEGREES_360;
                    timer = 10 + pulse * 0.5f;
                    AddMotionUpdate(game.RandomUnitVector() * (2 + pulse * 0.5f));
                    break;
                case (ItemType.BLACKHOLE):
                    texture_index = 22;
                    texture_index2 = 23;
                    texture_index3 = 4;
                    scale.x = scale.y = 1.18f;
                    scale2.x = scale2.y = 1.1f;

                    // A size of zero means the black hole has no body radius of its own. Its reach
                    // comes from the squared ranges passed to PullEverything.
                    size = 0;
                    color = game.C_red1;
                    color2 = game.C_pink1;
                    color3 = game.C_red4;
                    color4 = game.C_pink5;
                    timer = 10;
                    // Records which item is the current black hole for code outside this class.
                    game.blackhole_num = item_num;
                    game.audio.PlayCuePos(1, position);

                    game.particle_manager[0].CreateSimpleExplosion(position, 1, game.C_red4, game.C_pink5, 0.1f, 0.04f, 0.045f, 0.8f, 0.9f, 1.1f);
                    game.particle_manager[5].CreateSimpleExplosion(position, 1, game.C_pink4, game.C_red4, 0.1f, 0.04f, 0.05f, 0.4f, 0.5f, 0.6f);                    

                    game.particle_manager[4].CreateSimpleExplosionOffset(position, 60, game.C_red4, game.C_pink5, 3f, 4f,
                                                                            0.08f, 0.09f, -0.0012f, -0.001f, 0.4f, 0.6f, 0.9f, 15);
                    game.particle_manager[4].CreateSimpleExplosionOffset(position, 40, game.C_red4, game.C_pink5, 5f, 8f,
                                                                            0.08f, 0.09f, -0.0012f, -0.001f, 0.4f, 0.6f, 0.9f, 20);
                    break;
            }
        }

        public void Update()
        {
            // Fades in at fade_speed per second of frame time until fully opaque. This stops once
            // fade_die hands alpha over to the timer.
            if (!fade_die && alpha<1)
            {
                alpha = Mathf.Min(1, alpha + RGame.FRAMETIME * fade_speed);
            }

            // Speed decays by 2% per update. Movement is rebuilt from direction before the shared
            // motion step.
            speed = speed * 0.98f;
            movement = direction * speed;
            UpdateMotionSimple();

            Vector2 streak_scale = Vector2.zero;

            switch (type)
            {
                case (ItemType.SUPERSPARK):
                    pulse = (pulse + 0.02f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
                    pulse_out = 0.5f + 0.5f * Mathf.Sin(pulse);
                    rotation = pulse;

                    // The trail particle is emitted only on updates where game.frame_counter_3
                    // equals item_num % 3. This spreads the spawning of different items across
                    // frames.
                    if (game.frame_counter_3 == item_num % 3)
                    {                        
                        game.particle_manager[1].CreateSimpleExplosion(position, 1, game.C_red4, game.C_orange5, scale2.x * 0.8f, 0.005f, 0.007f, 0.9f, 1.5f, 0.6f);
                    }

                    timer -= RGame.FRAMETIME*2f;
                    if (fade_die) { alpha = timer; }
                    // In the last 10 timer units flicker toggles every update. On every other
                    // update the core scale jumps to a random value around its base of 0.04.
                    if (timer < 10)
                    {
                        flicker = !flicker;
                        if (!flicker) { scale.x = scale.y = Random.Range(0.035f, 0.05f); }
                    }
                    // This is the two-stage expiry. The first time the timer goes negative it
                    // starts the fade with timer 1 and alpha tracking it. The second time the item
                    // is removed with no pickup effects.
                    if (timer < 0)
                    {
                        if (!fade_die)
                        {
                            fade_die = true;
                            timer = 1;
                        } else { Destroy(-1);}
                    }
                    break;
                case (ItemType.SPARK):
                    pulse = (pulse + 0.025f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
                    pulse_out = 0.5f + 0.5f * Mathf.Sin(pulse);
                    rotation = pulse;
                    
                    timer -= RGame.FRAMETIME*2f;
                    if (fade_die) { alpha = timer; }
                    
                    if (timer < 0)
                    {
                        if (!fade_die)
                        {
                            fade_die = true;
                            timer = 1;
                        } else { Destroy(-1); }
                    }
                    break;                
                case (ItemType.BLACKHOLE):
                    pulse = (pulse + 0.005f * RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
                    pulse_out = 0.5f + 0.5f * Mathf.Sin(game.pulse);
                    rotation = pulse;

                    // The black hole counts down at half the rate of the sparks, so its 10-unit
                    // life and its fade last twice as long per unit.
                    timer -= RGame.FRAMETIME;

                    // The squared ranges 22500 and 250000 are distances of 150 and 500. Pull
                    // strength and streak density scale with the current alpha, so both ramp up
                    // while the hole fades in. During the fade-out the alpha used here is the one
                    // set on the previous update.
                    PullEverything(alpha, 22500, 250000);
                    streak_scale.x = 0.018f;
                    streak_scale.y = 0.2f;
                    game.particle_manager[4].CreateStreakWell(position, 1, 550, 4 * alpha, 6 * alpha, game.C_pink3, game.C_red3, -0.005f, -0.004f, streak_scale, -0.9f, 0);
                    game.particle_manager[4].CreateStreakWell(position, 1, 450, 5 * alpha, 7 * alpha, game.C_pink4, game.C_red4, -0.005f, -0.004f, streak_scale, -1, 0);
                    if (fade_die) { alpha = timer; }
                    
                    if (timer < 0)
                    {
                        if (!fade_die)
                        {
                            game.audio.PlayCuePos(0, position);
                            fade_die = true;
                            timer = 1;
                        } else { Destroy(-1); }
                    }

                    break;
            }
        }

        /// <summary>
        /// All comparisons use squared distances, which avoids square roots. Anything inside
        /// range_sq is destroyed or damaged, and anything between that and pull_range_sq is pulled
        /// toward position.
        /// </summary>
        public void PullEverything(float strength, float range_sq, float pull_range_sq)
        {
            Vector2 offset;
            float dist_sq;
            for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
            {
                if (game.enemy_manager.enemy[i].alive)
                {
                    offset = position - game.enemy_manager.enemy[i].position;
                    dist_sq = offset.sqrMagnitude;
                    
                    if (dist_sq<range_sq)
                    {
                        game.enemy_manager.enemy[i].Destroy(false, true);
                    } else if (dist_sq < pull_range_sq)
                    {                        
                        offset.Normalize();
                        // The pull is divided by the enemy's size, so larger enemies move less.
                        // With strength 1 and size 20 the push is 0.2 per call.
                        game.enemy_manager.enemy[i].AddMotion(offset * (4f*strength / game.enemy_manager.enemy[i].size));
                    }
                }
            }
            for (int i = 0; i < PlayerManager.MAX_PLAYERS; i++)
            {
                if (game.player_manager.player[i].alive)
                {
                    // Here the offset points from the hole to the player. The negative factor
                    // below turns it back toward the hole, at a fixed 0.5 times strength whatever
                    // the player's size.
                    offset = game.player_manager.player[i].position - position;
                    dist_sq = offset.sqrMagnitude;
                    if (dist_sq < range_sq)
                    {
                        
                        // Damage is applied with the item's own direction, and the player is not
                        // destroyed here.
                        game.player_manager.player[i].ApplyDamage(position, direction, false);
                    }
                    else if (dist_sq < pull_range_sq)
                    {
                        offset.Normalize();
                        game.player_manager.player[i].AddMotion(offset * -0.5f * strength);
                    }
                }
            }
        }

        public void CollideWithPlayers()
        {
            Vector2 offset = Vector2.zero;
            float dist_sq, player_reach;            

            // The loop also ends as soon as the item is destroyed, so one item can be collected by
            // only one player.
            for (int i = 0; i < PlayerManager.MAX_PLAYERS && alive; i++)
            {
                if (game.player_manager.player[i].alive)
                {
                    offset = game.player_manager.player[i].position - position;
                    dist_sq = offset.sqrMagnitude;
                    player_reach = game.player_manager.player[i].size*1.5f;
                    // Contact happens within the item's size plus 1.5 times the player's size. For
                    // a spark of size 14 and a player of size 10 that is 29, or 841 squared.
                    if (dist_sq < (size + player_reach) * (size + player_reach))
                    {
                        switch (type)
                        {
                            case (ItemType.SUPERSPARK):
                                game.player_manager.player[i].StartFire(position);
                                Destroy(i);
                                game.achievements.AchieveAdd(4);
                                break;
                            case (ItemType.SPARK):
                                game.player_manager.player[i].AddBoost(0.005f);
                                game.sparks++;
                                // In survival mode each spark scores a flat 500. In other modes
                                // the value comes from game.SparkScore().
                                if (game.survival) { game.AddScoreSilent(500); } else { game.AddScoreSilent(game.SparkScore()); }
                                
                                Destroy(i);
                                game.achievements.AchieveAdd(3);
                                break;
                        }
                    } else if (dist_sq < (size + player_reach) * (size + player_reach)*40) {

                        switch (type)
                        {                            
                            case (ItemType.SPARK):
                                offset.Normalize();
                                // The acceleration grows each update, so the spark moves toward
                                // the player faster the longer it stays in range.
                                accel += 0.5f * RGame.FRAMETIME_RATIO;
                                position += offset * (accel * RGame.FRAMETIME_RATIO);
                                break;
                        }

                    } else 
                    {
                        accel = 0;
                    }
                }
            }
            
        }
    }
}
