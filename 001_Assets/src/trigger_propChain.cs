/*
 * When Player1 enters or stays, pushes chainRb at hitpos with force 100 along the line from the
 * player to hitpos. colled then blocks further contacts for 0.05 seconds.
 */
using UnityEngine;
using System.Collections;

public class trigger_propChain : MonoBehaviour {
	public Transform hitpos;
	public Rigidbody chainRb;

	bool colled = false;

	void OnTriggerEnter(Collider c){
		handleColl(c);
	}
	void OnTriggerStay(Collider c){
		handleColl(c);
	}
	void handleColl(Collider coll){
		if(!colled){
			if ( coll.tag == "Player1") {
				colled = true;
				chainRb.AddForceAtPosition( (hitpos.position-game_Manager.p1Items.transform.position).normalized * 100f, hitpos.position  );
				StartCoroutine( waitColl() );
			}
		}
	}
	IEnumerator waitColl(){
		yield return new WaitForSeconds(0.05f);
		colled = false;
	}
}
