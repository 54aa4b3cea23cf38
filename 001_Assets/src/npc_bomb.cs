/*
 * Drives a timed bomb projectile. On enable it starts its trail particles and loop sound and puts
 * its collider on layer 18. After 2.2 seconds it explodes: the collider moves to layer 2,
 * explosion particles and sound replace the trail, and the object deactivates once that sound's
 * clip has played. While live, trigger contacts send addDamage to objects on layer 13 and to
 * players, with a 0.15-second pause after a player hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class npc_bomb : MonoBehaviour {

	public Collider myColl;
	[HideInInspector]public int projectileId;
	public ParticleSystem[] wbps;
	public ParticleSystem[] explops;
	public AudioSource[] ausrcs;
	
	int i;
	bool isIn;	

	
	static Dictionary<string, int> md;
	void Awake(){
	}

	public void setProjectileId(int id){
		projectileId = id;
	}

	public void setDamage(float sd){
		if(Application.isEditor){
			Debug.Log("!!!SetDamage not implemented for " + gameObject.name);
		}
	}
	void OnEnable(){
		StartCoroutine(waitforSd());
		for(i=0;i<wbps.Length;i++){
			wbps[i].Play();
		}
		isIn = false;
		ausrcs[0].Play();
		myColl.gameObject.layer = 18;
	}

	IEnumerator waitforSd(){
		yield return new WaitForSeconds(2.2f);
		selfDestroy();
	}
	/// <summary>
	/// Enter and stay both route here, so a player standing in the trigger is hit again each time
	/// the pause ends.
	/// </summary>
	public void OnTriggerEnter(Collider pm_Coll){
		if(isIn) return;
		do_handleColl(pm_Coll);
	}

	public void OnTriggerStay(Collider pmColl){
		if(isIn) return;
		do_handleColl(pmColl);
	}

	/// <summary>
	/// A player hit sets isIn and starts collWait, which clears it after 0.15 seconds. The player
	/// message requires a receiver, unlike the layer 13 message.
	/// </summary>
	void do_handleColl(Collider pm_Coll){
		if(pm_Coll.gameObject.layer == 13){
			pm_Coll.gameObject.SendMessage("addDamage", myColl, SendMessageOptions.DontRequireReceiver);
		}
		switch(pm_Coll.tag){
			case "Player1":
			case "Player2":
			{
				pm_Coll.gameObject.SendMessage("addDamage", myColl);
				isIn = true;
				StartCoroutine(collWait());
			}break;
			
			case "pStake1":
			case "pStake2":break;
			default:
				if(pm_Coll.sharedMaterial != null){
					if(pm_Coll.sharedMaterial.name == "npcProjectile"){
						
					}else{
					
					}
				}else{

				}break;
		}
	}

	IEnumerator collWait(){
		yield return new WaitForSeconds(0.15f);
		isIn = false;
	}
	/// <summary>
	/// ausrcs must hold at least two sources: index 0 is the flight loop, and index 1 is the
	/// explosion, whose clip length sets how long the object stays active afterwards.
	/// </summary>
	private void selfDestroy(){
		myColl.gameObject.layer = 2;
		for(i=0;i<wbps.Length;i++){
			wbps[i].Stop();
		}
		ausrcs[0].Stop();
		if(explops.Length > 0){
			for(i=0;i<explops.Length;i++){
				explops[i].Play();
			}
		}
		ausrcs[1].Play();
		StartCoroutine(waitExplo(ausrcs[1].clip.length));
	}

	IEnumerator waitExplo(float w){
		yield return new WaitForSeconds(w);
		if(explops.Length > 0){
			for(i=0;i<explops.Length;i++){
				explops[i].Stop();
			}
		}
		ausrcs[1].Stop();
		gameObject.SetActive(false);
	}
}
