/*
 * Plays impact sounds for one physics body part of an NPC. Entering a trigger tagged "water" plays
 * a splash, and triggers are then ignored for 0.2 seconds through canColl and collWait. Solid
 * collisions make a sound only while the owning NPC is in its DEATH or PAIN state. Sound strength
 * is the body's speed clamped to 0–5, so 8 units per second plays as 5.
 */
using UnityEngine;
using System.Collections;

public class npc_Bone : MonoBehaviour {
	
	public npc_Self npcSelf;
	public Collider npcBBox;
	
	public Rigidbody rb_Self;
	
	public bool isPhysCollider;
	public bool isArmored;
	public bool isPmasterHead;
	
	private float vMag;
	private float lastHit;
	
	private float wMag; //bang
	private bool canColl; //bang
	
	private bool canPColl; //pmaster thingys
	
	private Vector3 wPos; //q2 watah
	
	void Start(){
		canColl = true;
		canPColl = true;
	}
	
	void OnLevelWasLoaded(){
		// Stopping coroutines here could leave canColl stuck false, so it is set back to true.
		StopAllCoroutines();
		canColl = true;
	}
	
	void OnTriggerEnter(Collider bc){
		if (canColl){ //bang
			// Cleared before the tag check, so any trigger within the next 0.2 seconds is ignored,
			// water or not.
			canColl = false;
			StartCoroutine(collWait());
			
			if (isPhysCollider){
				if (bc.gameObject.tag == "water"){
					wMag = Mathf.Clamp(rb_Self.velocity.magnitude, 0, 5);
					wPos = transform.position;
					// The splash keeps the body's x and z but is placed at height 0.
					wPos.y = 0;
					if (wMag > 0.02f){
						sfx.Instance.collSfx(bc.gameObject.tag, wPos, wMag);
					}
				}
			}
		}
		
	}
	
	IEnumerator collWait(){
		yield return new WaitForSeconds(0.2f);
		canColl = true;
	}
	
	IEnumerator physCollWait(){
		yield return new WaitForSeconds(0.1f);
		canPColl = true;
	}
	
	void OnCollisionEnter(Collision coll){
		
		if (isPhysCollider){

			if(npcSelf.npcState.NPCSTATE == npc_State.IS.DEATH ||
				npcSelf.npcState.NPCSTATE == npc_State.IS.PAIN
				){
				
				// Only impacts faster than 2 units per second go on to the sound code.
				if(coll.relativeVelocity.magnitude > 2){
					if(coll.contacts.Length == 0){
						if(Application.isEditor) Debug.Log("NO CONTACTPOINT CN CONTACT? we hit: " + coll.collider);
						if(Application.isEditor) Debug.Break();
					}else{
						vMag = Mathf.Clamp(rb_Self.velocity.magnitude, 0, 5);
					}
	
					if(vMag > 0.02f && coll.contacts.Length > 0){
						// A hit at time 5.0 blocks further impact sounds from this bone until
						// after 5.2.
						if(Time.time - lastHit > 0.2f){
							sfx.Instance.collSfx(gameObject.tag, coll.contacts[0].point, vMag);
							lastHit = Time.time;
						}
					}
				}
				
			}
		}
		
	}
}
