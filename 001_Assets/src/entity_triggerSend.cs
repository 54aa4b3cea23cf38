/*
 * Passes trigger contacts to pmasterScript.do_OnTrigger at most once every 0.25 s; enabling the
 * object clears the lockout.
 */
using UnityEngine;
using System.Collections;

public class entity_triggerSend : MonoBehaviour {
	private bool inColl;
	public npc_pmasterMelee pmasterScript;
	void OnEnable(){
		inColl=false;
	}
	void OnTriggerEnter(Collider coll){
		if(!inColl){
			inColl=true;
			do_handleTrigger(coll);
			StartCoroutine(triggerWait());
		}
	}
	void OnTriggerStay(Collider coll){
		if(!inColl){
			inColl=true;
			do_handleTrigger(coll);
			StartCoroutine(triggerWait());
		}
	}
	void do_handleTrigger(Collider coll){
		pmasterScript.do_OnTrigger(coll);
	}
	IEnumerator triggerWait() {
		yield return new WaitForSeconds(0.25f);
		inColl=false;
	}
}
