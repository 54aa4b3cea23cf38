/*
 * Plays a splash where a collider enters and bubbles where it leaves.
 */
using UnityEngine;

public class trigger_waterSfx : MonoBehaviour {
	void OnTriggerEnter(Collider coll){
		sfx.Instance.waterSplashSound(coll.transform.position );
	}
	void OnTriggerExit(Collider coll){
		sfx.Instance.waterBubbles( coll.transform.position );
	}
}
