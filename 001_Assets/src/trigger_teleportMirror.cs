/*
 * Sends teleportMirror to every entering collider's object; the object needs no receiver for it.
 */
using UnityEngine;

public class trigger_teleportMirror : MonoBehaviour {

	Vector3 tmPos;
	bool p1Wait = false;
	bool p2Wait = false;

	void Awake () {
		p1Wait = false;
		p2Wait = false;
	}

	void OnTriggerEnter (Collider tmColl) {
		
		tmColl.SendMessage("teleportMirror",SendMessageOptions.DontRequireReceiver);
		
	}



}
