/*
 * Projectile whose child trigger helpers forward hits here. It damages players, disappears on
 * solid walls unless it may pass through them, and otherwise expires after lifeTime seconds.
 * Disappearing spawns an explosion keyed by the id from setProjectileId, stops coroutines and
 * deactivates the object so it can be reused.
 */
using UnityEngine;
using System.Collections;

public class entity_mummy2Projectile : MonoBehaviour {
	public Transform[] nrbs;
	public float lifeTime;
	public AudioSource auSrc;
	public bool doesGoThruWalls;
	LayerMask pMask;
	int i;
	int cacheId;
	int r;
	int tId;
	int rbs;
	Transform pDir;
	
	float maxSize;
	bool isStarted;
	Vector3 startPos;
	
	void Awake () {
		pMask = -1;
	}
	public void setDamage (float sd) {
		
        if (Application.isEditor)
            Debug.Log("!!!SetDamage not implemented for " + gameObject.name); //LIVING WARNING
	}//end of void
	
	
	void OnEnable () {
		tId=0;
		StartCoroutine (pselfDestroy());
		auSrc.pitch=Random.Range(0.8f,1.1f);
	}
	
	/// <summary>
	/// Copies the pose of the given rigidbodies onto the nrbs entries with the same index, so nrbs
	/// needs at least as many entries as the array passed in.
	/// </summary>
	public void setMumPose (Rigidbody[] npcrbs) {
		rbs=0;
		while (rbs<npcrbs.Length){
			nrbs[rbs].position=npcrbs[rbs].transform.position;
			nrbs[rbs].rotation=npcrbs[rbs].transform.rotation;
			rbs++;
		}	
	} //enf of xxx
	
	
	public void do_OnTriggerEnter (Collider pm_Coll, Collider myColl) {
		// Objects on layer 13 get addDamage first, separately from the tag switch below.
		if (pm_Coll.gameObject.layer==13) pm_Coll.gameObject.SendMessage("addDamage",myColl,SendMessageOptions.DontRequireReceiver);
		switch (pm_Coll.tag){
			case "Player1":
			case "Player2":
				pm_Coll.gameObject.SendMessage ("addDamage",myColl);
			break;
		case "SOLID":
			if(!doesGoThruWalls)
				selfDestroy ();
			break;
		case "pStake1":
		case "pStake2":
			break;//do nothing
		default:
			if(pm_Coll.sharedMaterial!=null)
			{
				if(pm_Coll.sharedMaterial.name!="npcProjectile")
					if(Application.isEditor)
				Debug.Log("!!!!collided   mat: "+pm_Coll.sharedMaterial.name+" name: "+pm_Coll.gameObject.name +" tag: "+pm_Coll.tag +" not implemented!!!");
			} else {
				if(Application.isEditor)
				Debug.Log("!!!!collided : "+pm_Coll.gameObject.name +" tag: "+pm_Coll.tag +" not implemented!!!");
			}
			break;
		}
	} //end of do_OnTriggerEnter
	
	IEnumerator pselfDestroy () {
		yield return new WaitForSeconds (lifeTime);
		selfDestroy ();
	} //end of coro pselfdest
	
	public void setProjectileId (int id){
		cacheId=id;
		startPos=transform.position;
	} //end of xx
	
	public void setTargetId (int ti)
	{
		tId = ti;
	}
	
	/// <summary>
	/// Also reached from the lifeTime coroutine; StopAllCoroutines ends that timer when a hit came
	/// first.
	/// </summary>
	void selfDestroy () {
      	game_Manager.spawnNpcExplo(cacheId,transform.position);
		StopAllCoroutines ();
		
		isStarted=false;
		gameObject.SetActive (false);
	} //end of xxx
	
	public void setStart (bool s){
		isStarted=s;
	} 
	
} //end of class
