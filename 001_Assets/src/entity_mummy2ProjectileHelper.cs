/*
 * Passes the touched collider and its own collider to the master projectile.
 */
using UnityEngine;

public class entity_mummy2ProjectileHelper : MonoBehaviour {
	public entity_mummy2Projectile master;
	public Collider myColl;
	
	void OnTriggerEnter (Collider coll) {
		master.do_OnTriggerEnter(coll,myColl);
	}		
} //end of class
