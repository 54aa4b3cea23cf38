/*
 * Trigger that reacts according to the layer of the collider it meets. Layers 29 and 15 get
 * addDamage with this wall as argument, plus particles and a randomly pitched sound, followed by a
 * 0.25 s cooldown. Layers 11 and 24 break the wall. Bodies on layer 13 are knocked sideways and up
 * and are sent addDamage. OnEnable clears the cooldown so a reused wall reacts again.
 */
using UnityEngine;
using System.Collections;

public class entity_iceWall : MonoBehaviour {

	public ParticleSystem ps;
	public Collider cTrigger;
	public AudioSource auSrc;
	public Renderer meshR;
	
	private Rigidbody cRb;
	private bool isTriggered;
	
	void OnEnable(){
		isTriggered = false;
	}
	
	void OnTriggerEnter( Collider coll ){
		do_handleColl( coll );
	}
	
	public void do_handleColl( Collider coll ){
		switch(coll.gameObject.layer){
			case 29:
				if(!isTriggered){
					isTriggered = true;
					// The default SendMessage option requires a receiver, so these layers must
					// carry an addDamage method.
					coll.gameObject.SendMessage("addDamage", gameObject);
					ps.Play();
					auSrc.pitch = Random.Range( 0.9f , 1.1f );
					auSrc.Play();
					StartCoroutine( triggerWait() );
				}
			break;
			case 15:
				if(!isTriggered){
					isTriggered = true;
					coll.gameObject.SendMessage("addDamage", gameObject);
					ps.Play();
					auSrc.pitch = Random.Range( 0.9f , 1.1f );
					auSrc.Play();
					StartCoroutine( triggerWait() );
				}
			break;
			case 11:
				selfDestroy();
			break;
			case 24:
				selfDestroy();
			break;
			case 13:
				cRb = coll.GetComponent<Rigidbody>();
				if(cRb != null){
					if( Random.value > 0.5f ){
						// For an unrotated wall the impulse is (-1, 1, 0) * 40 = (-40, 40, 0); the
						// side is a coin flip, and the collider itself is passed to addDamage.
						cRb.AddForce( ( transform.TransformDirection( Vector3.left ) + Vector3.up ) * 40 , ForceMode.Impulse );
						coll.gameObject.SendMessage("addDamage", coll , SendMessageOptions.DontRequireReceiver );
					}
					else{
						cRb.AddForce( ( transform.TransformDirection( Vector3.right ) + Vector3.up ) * 40 , ForceMode.Impulse );
						coll.gameObject.SendMessage("addDamage", coll , SendMessageOptions.DontRequireReceiver );
					}
				}
			break;
		}
	}
	
	public void selfDestroy(){
		// StopAllCoroutines cancels a pending cooldown; the trigger and mesh are switched off, but
		// the object stays active.
		StopAllCoroutines();
		ps.Play();
		auSrc.pitch = Random.Range( 0.9f , 1.1f );
		auSrc.Play();
		cTrigger.enabled = false;
		meshR.enabled = false;
	}
	
	IEnumerator triggerWait(){
		yield return new WaitForSeconds(0.25f);
		isTriggered = false;
	}
}
