/*
 * The inspector mode enables or disables the trigger collider and picks what an entry does. In
 * scarab mode every entry calls the NPC's flee with 0. In melee mode an entry only logs in the
 * editor, and isInStay blocks further logs for one second.
 */
using UnityEngine;
using System.Collections;

public class npc_MeleeRange : MonoBehaviour {
	
	public enum NMT {MELEETRIGGER, SCARABTRIGGER, NONE}
	
	public npc_Self npcSelf;
	private bool isInStay;
	
	public NMT npc_MTRIGGER;
	
	void OnEnable(){
		// A coroutine cut off by disabling would never clear the flag, so it is reset here.
		isInStay = false;
		
		if (npc_MTRIGGER == NMT.NONE){
			GetComponent<Collider>().enabled = false;
		}else{
			GetComponent<Collider>().enabled = true;	
		}
		
	}
	
	void OnTriggerEnter(Collider other){
		switch (npc_MTRIGGER){
			case NMT.MELEETRIGGER:
				if(!isInStay){
					if(Application.isEditor) Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!OLD MELEE TRIGGER collided with: " + other.gameObject.name);
					isInStay = true;
					StartCoroutine(mTriggerWait());
				}
				
			break;
			case NMT.SCARABTRIGGER:
				npcSelf.npc_FleeTriggered(0);

			break;
			case NMT.NONE:
			break;
		}	
	}
	
	IEnumerator mTriggerWait(){
		yield return new WaitForSeconds(1);
		isInStay = false;
	}
}
