/*
 * Pushes layer 13 rigidbodies inside the trigger on entry and again on every stay.
 */
using UnityEngine;

public class trigger_physicsPusher : MonoBehaviour {

	Rigidbody rb;

	void OnTriggerEnter(Collider co){
		if( co.gameObject.layer == 13){
				do_HandleColl(co);
		}
	}

	void OnTriggerStay(Collider c){
		if( c.gameObject.layer == 13){
				do_HandleColl(c);
		}
	}

	void do_HandleColl(Collider coll){
		rb = coll.GetComponent<Rigidbody>();
		if(rb != null){				
			// Forward and up are perpendicular unit vectors, so the force is about 212 along their
			// diagonal.
			rb.AddForce( (transform.forward + transform.up)*150f);
		}
	}
}
