/*
 * Drives a timed melee hit for an NPC. When the object is enabled while the NPC is in the MELEE
 * state, the hit collider is switched on and a coroutine switches it off after meleeTime seconds.
 * do_OnTrigger is public and handles hits on players.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class npc_pmasterMelee : MonoBehaviour {
	public npc_Self npcSelf;
	
	public Collider coll;

	public float meleeTime;
	public float damage;
	
	private Vector3 cDir;
	private Vector3 cNormal;

	private void OnEnable () {
		OnMeleeStart();
	}

	private void OnMeleeStart () {
		if (npcSelf.npcState.NPCSTATE == npc_State.IS.MELEE){
				coll.gameObject.SetActive(true);
				// The hit window lasts meleeTime seconds; if the state is not MELEE on enable, the
				// collider is left as it was.
				StartCoroutine(meleeWait());
		} 
	}

	//ON HIT THIS
	public void do_OnTrigger (Collider mColl ) {
		
			// The direction is flattened to this object's height and not normalized: self at
			// (1,0,1) and a hit at (3,5,4) give cNormal (2,0,3).
			cDir = mColl.transform.position;
			cDir.y = transform.position.y;
			cNormal = cDir - transform.position;
	
			switch ( mColl.gameObject.tag ) {
			case "Player1":
				sfx.Instance.decalSfx("PLAYER1",transform.position);
				sfx.Instance.impactSfx("Player1", transform.position, 2, cNormal);
				
				if (game_Manager.p1Items != null) { game_Manager.p1Items.addNpcProjectileRagdollDamage(mColl, damage); } //npc melee hit +damage
				break;
	
	
			case "Player2":
				sfx.Instance.decalSfx("PLAYER2",transform.position);
				sfx.Instance.impactSfx("Player2", transform.position, 2, cNormal);
				if (game_Manager.p2Items != null) { game_Manager.p2Items.addNpcProjectileRagdollDamage(mColl, damage); }
				break;
	
			default:
				break;
			}
	}

	private IEnumerator meleeWait () {
		yield return new WaitForSeconds (meleeTime);
		coll.gameObject.SetActive(false);
	}
}
