/*
 * Each gib destroys itself after gameData.gibWait seconds. Collision sounds start only 2 s after
 * spawn, so the first burst of contacts stays silent.
 */
using UnityEngine;
using System.Collections;

public class entity_gib : MonoBehaviour {
	private float vMag;

	private bool isWait = true;
	
	void Awake () {
		StartCoroutine( gibSelfDestroy() );
		StartCoroutine( gibBreakWait() );
	}
	
	void OnCollisionEnter( Collision c ){
		if(!isWait){
			if(c.contacts[0].thisCollider.GetComponent<Rigidbody>() != null){
				// Speed is clamped to 0–5 and passed to sfx.collSfx with the contact point; the
				// gib's physics material name selects the sound.
				vMag = Mathf.Clamp( c.contacts[0].thisCollider.GetComponent<Rigidbody>().velocity.magnitude , 0f , 5f );
			}
			else{
				// A child collider with no Rigidbody of its own uses its parent's, which must then
				// have one.
				vMag = Mathf.Clamp( c.contacts[0].thisCollider.transform.parent.GetComponent<Rigidbody>().velocity.magnitude , 0f , 5f );
			}
			sfx.Instance.collSfx( GetComponent<Collider>().sharedMaterial.name , c.contacts[0].point , vMag );
		}
	}
	
	IEnumerator gibBreakWait(){
		yield return new WaitForSeconds(2f);
		isWait = false;
	}
	
	IEnumerator gibSelfDestroy(){
		yield return new WaitForSeconds( gameData.gibWait );
		Destroy( gameObject );
	}
}
