/*
 * Forwards collisions on this object to the linked projectile's handler.
 */
using UnityEngine;

public class npc_projectile_AnimColl : MonoBehaviour {

	public npc_projectile npcProjectile;
	private void OnCollisionEnter (Collision coll){
		npcProjectile.do_OnCollisionEnter(coll);
	}
}
