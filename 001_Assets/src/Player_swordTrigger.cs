/*
 * Turns sword collisions into impact effects and damage messages, chosen by the struck object's
 * tag. Enter and stay events share one handler, which is rate-limited by inColl: after a hit it
 * ignores contacts until collRateWait clears the flag 0.2 s later. A LevelWarp hit sets stopSword,
 * which blocks all handling until swordReset runs, and OnEnable calls swordReset.
 */
using UnityEngine; 
using System.Collections;
using System.Collections.Generic;
public class Player_swordTrigger : MonoBehaviour {
	
public Player_walk playerWalk;
public Collider c_Coll;

 
private bool inColl;
private bool stopSword;

	void OnEnable () {
	
	swordReset();
	

	}
	
	public void swordReset() {
	inColl=false;
	stopSword=false;
	
	}
	
	private void OnCollisionEnter(Collision coll) {
	
	do_OnCollisionEnter(coll);
	
	}
	
	private void OnCollisionStay(Collision colls) {
	
	do_OnCollisionEnter(colls);
	}
	
private IEnumerator collRateWait() {
yield return new WaitForSeconds(0.2f);
inColl=false;


}
	
 public void do_OnCollisionEnter(Collision collision) {

// Even ignored tags such as pushAway set inColl and start the cooldown.
if(!inColl && !stopSword){
inColl=true;

switch(collision.gameObject.tag){
case "pushAway":
case "npcProjectile":
break;
case "SOLID":
     
      //check for NULL non-physicMaterial so we dont blow up in Unity
       if(collision.collider.sharedMaterial!=null){
      	// Impact effects are picked by physics material name at the first contact point.
      	sfx.Instance.impactSfx(collision.collider.sharedMaterial.name,collision.contacts[0].point,2f,collision.contacts[0].normal);
      }else{
      	if(Application.isEditor){
      		Debug.Log(collision.collider.name+" has no physicsmat!!!!!!!");
      	}
      }
      
break;
case "Physics":
 
      //check for NULL non-physicMaterial so we dont blow up in Unity
       if(collision.collider.sharedMaterial!=null){
      	sfx.Instance.impactSfx(collision.collider.sharedMaterial.name,collision.contacts[0].point,2f,collision.contacts[0].normal);
      }else{
      	if(Application.isEditor){
      		Debug.Log(collision.collider.name+" has no physicsmat!!!!!!!");
      	}
      }
     // Physics objects get addDamage sent up their hierarchy; deadnpc and LevelWarp send it only
     // to the struck object itself.
     collision.collider.SendMessageUpwards("addDamage",collision,SendMessageOptions.DontRequireReceiver);
   
break;
case "deadnpc":
  if(collision.collider.sharedMaterial!=null){
  sfx.Instance.impactSfx(collision.collider.sharedMaterial.name,collision.contacts[0].point,1f,collision.contacts[0].normal);
  }
 collision.collider.SendMessage("addDamage",collision,SendMessageOptions.DontRequireReceiver);
   
   sfx.Instance.decalSfx(collision);
   break;
   
   case "LevelWarp":
     if(collision.collider.sharedMaterial!=null){
     sfx.Instance.impactSfx(collision.collider.sharedMaterial.name,collision.contacts[0].point,1f,collision.contacts[0].normal);
     }
     collision.collider.SendMessage("addDamage",collision,SendMessageOptions.DontRequireReceiver);
   
   stopSword=true;
   
   break;
   
   default:
   
   if(Application.isEditor){
   
Debug.Log("unhandled(default) stuff collided with the swordTrigger : "+collision.collider.name);
   }
   break;
}


       // StartCoroutine cannot run on an inactive object. If this is skipped, inColl stays true
       // until OnEnable calls swordReset.
       if(gameObject.activeInHierarchy){
       		StartCoroutine(collRateWait());
       	}
     
   
   }
   }
   
 


}
