/*
 * Handles a pooled NPC projectile that reacts to its first collision and then removes itself.
 * OnEnable resets the collision flag, restarts the lifetime timer and randomizes pitch.
 * do_OnCollisionEnter is public, so other components can forward collisions to it. A hit damages
 * players, pushes rigidbodies near layer 13 hits, shoves pRD bodies and leaves decals, and then
 * selfDestroy runs. selfDestroy spawns an explosion chosen by projectile type and cacheId, then
 * deactivates the object instead of destroying it.
 */
using UnityEngine;
using System.Collections;

public class npc_projectile : MonoBehaviour {

	public Collider exploRange;
	public Rigidbody rbSelf;
	
	public float explosionRadius = 2;
	public float explosionPower = 500;
	public float lifeTime = 4;
	public bool immune2PlayerBullet;
	
	public AudioSource auSrc;

	public e.P specProjectileType = e.P.DEFAULT;
	
	private LayerMask pMask;
	private float pHmod ;
	private Vector3 pmove;
	private Vector3 dirCalc;
	private bool isPMinus;
	private Collider[] colliders;
	private int i;
	int cacheId;
	private bool isCollided;
	float pDamage;

	private int tId;
	private void Awake () {
		tId = 0;
		pHmod = 0.5f;
		// A LayerMask of -1 has every bit set, so the overlap test below checks all layers.
		pMask = -1;

	}

	private void OnEnable () {
		isPMinus=false;
		isCollided = false;
		// Clears any previous timer before starting a new one, so only one lifetime countdown runs
		// per activation.
		StopAllCoroutines();
		StartCoroutine(pselfDestroy(lifeTime));
		auSrc.pitch = Random.Range(0.8f,1.1f);
	}
	
	
	void OnCollisionEnter(Collision pm_Coll) {
		do_OnCollisionEnter(pm_Coll);
	}

	public void do_OnCollisionEnter(Collision pm_Coll) {
		// Only the first counted collision per activation is handled; OnEnable clears the flag
		// again.
		if (!isCollided) {
			// Immune hits return before isCollided is set, so the projectile flies on and can
			// still hit something else.
			if (pm_Coll.gameObject.tag == "pStake2" && immune2PlayerBullet) return;
			if (pm_Coll.gameObject.tag == "pStake1" && immune2PlayerBullet) return;
			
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
			
			
			//hit pmaster crates etc
			if (pm_Coll.collider.gameObject.layer ==13) {

				// Every rigidbody within explosionRadius gets an explosion force with upward
				// modifier pHmod (0.5), but other npcProjectile objects are skipped.
				colliders = Physics.OverlapSphere (transform.position, explosionRadius , pMask);
				for (i = 0; i < colliders.Length; i++){
					if (colliders[i].GetComponent< Rigidbody >() && colliders[i].gameObject.tag != "npcProjectile" ) {
						colliders[i].GetComponent< Rigidbody >().AddExplosionForce (explosionPower  , transform.position , explosionRadius , pHmod );
					}
				}
	
			}
			
			
			
			
			
			//test hit rigidbody pRD //apply force
			if (pm_Coll.rigidbody != null && pm_Coll.rigidbody.tag == "pRD") {
				if (Application.isEditor) Debug.Log("npcproj hitting a pRD : " + pm_Coll.rigidbody.name);
					// Pushes with a fixed force of 2500 along this projectile's forward axis,
					// applied at the first contact point.
					pm_Coll.rigidbody.AddForceAtPosition( transform.forward *2500 , pm_Coll.contacts[0].point );
			}
			
			
			
			
			
			
			//IGNORE npcPROJECTILE!!
			if ( pm_Coll.gameObject.tag == "npcProjectile" ) {
				if (Application.isEditor) Debug.Log("npcprojectile collision");
				if (Application.isEditor) Debug.Break();
			}

			
			//impact fx
			if (pm_Coll.gameObject.layer == 23) {
				sfx.Instance.decalSfx(pm_Coll);
			}
					
			
			//DISABLED STRAY COLLISION CALLS !
			selfDestroy();
		}
	}

	
	IEnumerator pselfDestroy (float wait ) {
		yield return new WaitForSeconds(wait);
		selfDestroy();
	}

	/// <summary>
	/// pDamage is what player hits pass on; it stays 0 if this is never called.
	/// </summary>
	public void setDamage(float sd) {
		pDamage = sd;
	}
	
	/// <summary>
	/// The id is stored for selfDestroy, which passes it to spawnNpcExplo.
	/// </summary>
	public void setProjectileId (int id) {  //called by NPC_Shoot revised - immune to destroy metod call
		cacheId = id;
	}

	public void selfDestroy() {
		CancelInvoke();
		
		// The dark decal is placed only when no collision was registered, for example when the
		// lifetime timer ran out.
		if (!isCollided) {
			sfx.Instance.decalSfx("EXPLODARK", transform.position);
		}
		
		// BONEBALL uses its own explosion spawner; WIZARDHAWK and every other type use the
		// id-based explosion.
		switch (specProjectileType){
			case e.P.BONEBALL:
				game_Manager.spawnSpecPrjExplo(transform.position);
				break;
			case e.P.WIZARDHAWK:
				game_Manager.spawnNpcExplo(cacheId, transform.position);
				break;
			default:
				game_Manager.spawnNpcExplo(cacheId, transform.position);
				break;
		}
		
		
		StopAllCoroutines();
		// The object is only deactivated, so it can be enabled again, and OnEnable resets its
		// state.
		gameObject.SetActive(false);
	}

	public void setTargetId(int ti) {
		tId = ti;
	}

	public void setPminus(bool pBool) {isPMinus=pBool;}
}
