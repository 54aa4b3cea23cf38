/*
 * Forwards this segment's trigger hits to the chain, with its own collider.
 */
using UnityEngine;

public class npc_projectileChain_child : MonoBehaviour {

	public npc_projectileChain chainMaster ;
	public Collider myCollider;

	private void OnTriggerEnter (Collider oc) {
		chainMaster.do_OnTriggerEnter(oc, myCollider);
	}
}
