/*
 * Holds the player's target-lock state and input vectors for other components to read; Awake only
 * sets xzPower to 0.25 and clears isLocked.
 */
using UnityEngine; 
 public class Player_targetLock : MonoBehaviour {
 public Vector3 getLIM;
  [HideInInspector]
 public Vector3 mouse2w;
  [HideInInspector]
 public Vector3 playerLookDir;
 public bool isInput;
 public bool isLocked;
public Transform lookTarget;

public Transform lockGfx;

 [HideInInspector]
 public Vector3 lockGfxMove;
public Transform lockGfxRoot;
public Player_walk playerWalk;
public Transform npcHealthBar;

  private float weight  = 1.0f;
  private float xzPower;
  public Vector3 mInput;
  
    private float averageTotal;
    
   
     private Vector3 average;
        private Vector3 p1Pos;
    private Vector3 p1Tg;

 private float ppdist;
	

int sm;

  void Awake(){
 
  	
  	xzPower=0.25f;
  
    isLocked=false;
    
    
    }


}
