/*
 * Moves the Rigidbody's centre of mass 2 units back along local z when the object wakes.
 */
using UnityEngine;

public class npc_demon_com : MonoBehaviour {
	void Awake () {
			GetComponent<Rigidbody>().centerOfMass = new Vector3(0f,0f,-2f);
	}
}
