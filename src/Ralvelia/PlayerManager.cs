/*
 * Owns a fixed array of Player objects sized by the static MAX_PLAYERS. Update, Killed and Destroy
 * loop over only the first num_players, while DestroyAll clears every slot. CreatePlayers creates
 * only slot 0, and GetCenter returns that player's position.
 */
using UnityEngine;

namespace Ralvelia{

//Contains all dynamic players
public class PlayerManager{

                            //local            couch coop
 public Player[] player;    //[1] PLAYER_ONE   [4] PLAYERS
 public RGame game;

 public int num_players = 1;

 public float X_OFFSET = 50f;
 public float Y_OFFSET = 50f;
 
 /// <summary>
 /// The constructor reads this static to size the array, so it must be set before any PlayerManager
 /// is built. Player.AvoidPlayers also uses it as its loop bound.
 /// </summary>
 public static int MAX_PLAYERS = 1;	//1,2 or 4

 public PlayerManager(RGame g)
 {
  game = g;
  player = new Player[MAX_PLAYERS];
  for(int i = 0; i < MAX_PLAYERS; i++)
  {
   player[i] = new Player(game);
  }
 }

 public void DestroyAll()
 {
  for(int i = 0; i < MAX_PLAYERS; i++)
  {
   player[i].alive = false;
  }
 }

 public Vector2 GetCenter()
 {
  return player[0].position;
 }

 public void CreatePlayers(Vector2 p, float rot)
 {
  player[0].Create(p,rot, 0);
 }


 //return a relative spawn point for each player assuming the center is at origin
 public Vector2 PlayerSpawnBase(int i)
 {
  // Offsets each of indices 0 to 3 into its own quadrant around the origin. Any other index gets
  // the zero vector.
  Vector2 pos = Vector2.zero;
  switch(i)
  {
   case 0:
     pos = Vector2.right*(-X_OFFSET) + Vector2.up*(-Y_OFFSET);
   break;
   case 1:
     pos = Vector2.right*(X_OFFSET) + Vector2.up*(-Y_OFFSET);
   break;
   case 2:
     pos = Vector2.right*(-X_OFFSET) + Vector2.up*(Y_OFFSET);
   break;
   case 3:
     pos = Vector2.right*(X_OFFSET) + Vector2.up*(Y_OFFSET);
   break;
   default:
   break;
  }
  return pos;
 }

 public void Update()
 {
  for(int i = 0; i < num_players; i++)
  {
   if(player[i].alive)
   {
    player[i].Update();
   }
  }
 }

 public bool Killed()
 {
  int killed_cnt = 0;
  for(int i = 0; i < num_players; i++)
  {
   if(!player[i].alive)
   {
    killed_cnt++;
   }
  }
  // Returns true only when every counted player is dead. With num_players at 0 it is always true.
  if(killed_cnt == num_players){return true;}
  return false;
 }

 public void Destroy()
 {
  for(int i = 0; i < num_players; i++)
  {
   // Skips dead players so their destruction effects and sounds are not played again.
   if(player[i].alive)
   {
    player[i].Destroy();
   }
  }     
 }

}}
