/*
 * Handles hit detection for an NPC melee weapon. enableMelee turns the collider into a trigger and
 * arms it. The first trigger contact with a player tag reports the hit to npc_Self and spawns
 * decal and impact effects, then disarms until the next enableMelee(true). REDHAND weapons also
 * raise or zero an emission value on their material while armed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class npc_meleeWeapon : MonoBehaviour {

	public npc_Self npcSelf;
	public npc_State.TYPE MELEETYPE;
	public Collider coll;
	
	public float emPower;
	public Renderer meleeRend;
	
	Vector3 cDir;
	Vector3 cNormal;

	bool isColld;	


	static Dictionary<string, int> me;
	/// <summary>
	/// Disarming only sets the collider back to non-trigger; isColld is cleared only when arming.
	/// </summary>
	public void enableMelee(bool eM){
		coll.isTrigger = eM;
		if(eM){
			isColld = false;
			meleeFx(true);
		}else{
			meleeFx(false);
		}
	}

	void OnMeleeStart(){
		switch(MELEETYPE){
			case npc_State.TYPE.BISHOP3:
			{
				StartCoroutine(meleeLoop());
			}break;
		}
	}
	void OnMeleeEnd(){
		switch(MELEETYPE){
			case npc_State.TYPE.BISHOP3:
			{
				StopAllCoroutines();
			}break;
		}
	}

	/// <summary>
	/// Writes to the shared material, so every renderer using it changes. Nothing happens unless
	/// emPower is positive.
	/// </summary>
	void meleeFx(bool isOn){
		if(MELEETYPE == npc_State.TYPE.REDHAND){
			if(isOn){
				if(emPower > 0){
					meleeRend.sharedMaterial.SetFloat("_EmPower",emPower);	
				}

			}else{
				if(emPower > 0){
					meleeRend.sharedMaterial.SetFloat("_EmPower",0f);	
				}
			}
		}
	}

	void OnTriggerEnter(Collider mColl){
		if(isColld) return;
		// The normal passed to impactSfx is the flat direction from the weapon to the player, with
		// the player's height replaced by the weapon's height.
		cDir = mColl.transform.position; cDir.y = transform.position.y;
		cNormal = cDir - transform.position;
		switch(mColl.gameObject.tag){
			case "Player1":{
				sfx.Instance.decalSfx("PLAYER1", transform.position);
				sfx.Instance.impactSfx("Player1",transform.position,2f,cNormal);
				npcSelf.OnSuccesfullMeleeHit(1);
				coll.isTrigger = false;
				isColld = true;
				meleeFx(false);
			}break;
			case "Player2":{
				sfx.Instance.decalSfx("PLAYER2", transform.position);
				sfx.Instance.impactSfx("Player2",transform.position,2f,cNormal);
				npcSelf.OnSuccesfullMeleeHit(2);
				coll.isTrigger = false;
				isColld = true;
				meleeFx(false);
			}break;
			default:break;
		}
	}

	/// <summary>
	/// For BISHOP3 this reschedules itself every 0.05 seconds through mLoop until OnMeleeEnd stops
	/// all coroutines.
	/// </summary>
	IEnumerator meleeLoop(){
		yield return new WaitForSeconds(0.05f);
		switch(MELEETYPE){
				
			case npc_State.TYPE.BISHOP3:{
				
			}break;
			
			default:;break;
		}
		mLoop();
	}

	void mLoop(){
		StartCoroutine(meleeLoop());
	}
}
