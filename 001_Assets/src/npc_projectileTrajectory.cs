/*
 * Handles a pooled NPC projectile that reacts to its first collision and then removes itself after
 * a fixed 4.5-second lifetime. Start routes its audio to the shared effects mixer group, and
 * OnEnable resets the collision flag, starts the timer and randomizes pitch. A hit damages
 * players. A hit on layer 13 also sends addDamage to the hit object and pushes nearby rigidbodies.
 * pRD bodies get a shove. selfDestroy then spawns an explosion by cacheId, stops coroutines and
 * deactivates the object so it can be reused.
 */
using UnityEngine;
using System.Collections;

public class npc_projectileTrajectory : MonoBehaviour {

	public float expRadius = 2;
	public float expPower = 500;
	public Collider exploRange;
	public AudioSource auSrc;
	
	private LayerMask pMask;
	private float pHmod ;
	private Vector3 pmove;
	private Collider[] colliders;
	private int i;
	int cacheId;
	private bool isCollided;
	private float pDamage;
	
	private int tId;
	private void Awake () {
		tId = 0;
		pHmod = 0.3f;
		pMask = -1;

	}

	private void Start () {
		auSrc.outputAudioMixerGroup =  MouseLookY.amg_sfx;
	}


	private void OnEnable () {
		isCollided = false;
		StartCoroutine(pselfDestroy());
		auSrc.pitch = Random.Range(0.8f,1.1f);
	}
	
	
	private void FixedUpdate () {
	}
	
	
	void OnCollisionEnter(Collision pm_Coll) {
		// Only the first collision per activation is handled; OnEnable clears the flag again.
		if (!isCollided) {
			isCollided = true;
			
				
			
			//test player hit
			if ( pm_Coll.gameObject.tag == "Player1"  ) {
				if (game_Manager.p1Items != null) { game_Manager.p1Items.addNpcProjectileDamage(pm_Coll, pDamage); }
				
				sfx.Instance.impactSfx("Player1", pm_Coll.contacts[0].point, 2, pm_Coll.contacts[0].normal);
				sfx.Instance.decalSfx(pm_Coll);
			}
	
	
			if ( pm_Coll.gameObject.tag == "Player2" ) {
				if (game_Manager.p2Items != null) { game_Manager.p2Items.addNpcProjectileDamage(pm_Coll, pDamage); }
				sfx.Instance.impactSfx("Player2", pm_Coll.contacts[0].point, 2, pm_Coll.contacts[0].normal);
				sfx.Instance.decalSfx(pm_Coll);
			}
			
			
			//EXPLODE box
			if (pm_Coll.collider.gameObject.layer ==13) {
				// The whole Collision is passed as the message argument, and a missing receiver is
				// allowed.
				pm_Coll.gameObject.SendMessage("addDamage", pm_Coll , SendMessageOptions.DontRequireReceiver);
				//overlap radius
				
				colliders = Physics.OverlapSphere (transform.position, expRadius , pMask);
				for (i = 0; i < colliders.Length; i++){
					if (colliders[i].GetComponent< Rigidbody >() && colliders[i].gameObject.tag != "npcProjectile" ) {
						// Upward modifier pHmod is 0.3 here, lower than in npc_projectile.
						colliders[i].GetComponent< Rigidbody >().AddExplosionForce (expPower, transform.position , expRadius , pHmod );
					}
				}
	
			}
		
			
			
			
			//test hit rigidbody pRD //apply force
			if (pm_Coll.rigidbody != null && pm_Coll.rigidbody.tag == "pRD") {
				if (Application.isEditor)  Debug.Log("npcproj hitting " + pm_Coll.rigidbody.name);
				
				// Fixed force of 2500 along this projectile's forward axis, applied at the first
				// contact point.
				pm_Coll.rigidbody.AddForceAtPosition( transform.forward *2500 , pm_Coll.contacts[0].point );
			}
			
			
			
			
			
			
			//IGNORE npcPROJECTILE!!
			if ( pm_Coll.gameObject.tag == "npcProjectile" ) {
				if (Application.isEditor) Debug.Log("npcprojectile collision");
				if (Application.isEditor) Debug.Break();
			}

			
			//DISABLED STRAY COLLISION CALLS !
			selfDestroy();
		}
	}
	
		//winddown - called by OnEnable only
	private IEnumerator pselfDestroy() {
		// The lifetime is fixed at 4.5 seconds rather than set by a field.
		yield return new WaitForSeconds(4.5f);
			selfDestroy();
	}
	
	
		
	public void setProjectileId (int id) {  //called by NPC_Shoot revised
		cacheId = id;
	}
	

	
	public void selfDestroy() {
		game_Manager.spawnNpcExplo(cacheId, transform.position);
		StopAllCoroutines();
		gameObject.SetActive(false);
	}
	
	public void setTargetId(int ti) {
		tId = ti;
	}

	/// <summary>
	/// Damage passed on to player hits; it stays 0 if never set.
	/// </summary>
	public void setDamage (float sd) { pDamage = sd; }
}
