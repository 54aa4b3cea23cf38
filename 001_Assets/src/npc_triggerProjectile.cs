/*
 * Handles an enemy projectile's trigger contacts and its lifetime. Enabling it starts a timer that
 * ends in selfDestroy. OnTriggerEnter forwards to do_OnTriggerEnter, which sends addDamage to
 * players or layer-13 objects and ends the projectile on SOLID contacts. Ending it spawns an
 * explosion and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class npc_triggerProjectile : MonoBehaviour {
	
	public float 				lifeTime;
	public AudioSource 			auSrc;
	public Collider 			myC;
	public bool doesGoThruWalls = false;
    LayerMask pMask;
    Vector3 pmove;
    Vector3 pmove2;
    Vector3 pTscale;
    int i, cacheId, r, tId;
    bool isStarted;
    Vector3 startPos;
	
	static Dictionary<string, int> mm;
	
	void Awake(){
		pMask = -1;
	}
	
	public void setDamage(float sd){}
	
	void OnEnable(){
		tId = 0;
		// The timer restarts on each enable, so a re-enabled projectile gets a full lifeTime
		// again.
		StartCoroutine(pselfDestroy());
		auSrc.pitch = ( Random.Range(0.8f, 1.1f) );
	}

	public void do_OnTriggerEnter(Collider pm_Coll, Collider myColl){
		// A layer-13 object gets addDamage even if it also matches a tag below, and it may lack a
		// receiver without an error.
		if(pm_Coll.gameObject.layer == 13)
			pm_Coll.gameObject.SendMessage("addDamage", myColl, SendMessageOptions.DontRequireReceiver);
			
		switch(  pm_Coll.tag  ){
			case "Player1":
			case "Player2":
				// Unlike the layer-13 send, this one requires an addDamage receiver.
				pm_Coll.gameObject.SendMessage("addDamage", myColl);
			break;
			case "SOLID":
				if(!doesGoThruWalls)
					selfDestroy();
			break;
			case "pStake1":
			case "pStake2":
			break;
			default:
				if(pm_Coll.sharedMaterial != null){
                    // Contacts with a collider whose material is named npcProjectile are expected
                    // and not logged.
                    if (pm_Coll.sharedMaterial.name != "npcProjectile"){
						if(Application.isEditor)
							Debug.Log("!!!!collided   mat: "+pm_Coll.sharedMaterial.name+ " name: "+pm_Coll.gameObject.name + " tag: "+pm_Coll.tag+" not implemented!!!");
                    }
                }
                else if(Application.isEditor) {
                    Debug.Log("!!!!collided : " + pm_Coll.gameObject.name + " tag: " + pm_Coll.tag + " not implemented!!!");
                }
			break;
		}
	}
	
	void OnTriggerEnter(Collider pmColl){
		do_OnTriggerEnter(pmColl, myC);
	}
	
	IEnumerator pselfDestroy(){
		yield return new WaitForSeconds(lifeTime);
		selfDestroy();
	}

    public void setProjectileId(int id) {
        // cacheId is later passed to spawnNpcExplo when the projectile ends.
        cacheId = id;
        startPos = transform.position;
    }

    public void setTargetId(int ti) {
        tId = ti;
    }
	
	void selfDestroy(){
		game_Manager.spawnNpcExplo(cacheId, transform.position);
        // This stops the lifetime timer when the projectile ends early, such as on a wall hit.
        StopAllCoroutines();
		isStarted = false;
		gameObject.SetActive(false);
	}
}
