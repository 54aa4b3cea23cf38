/*
 * Puts its object on layer 9 when it wakes.
 */
using UnityEngine;

public class npc_projectileRange : MonoBehaviour {
	
			private void Awake () {
					gameObject.layer = 9;
			}
		
		private void OnTriggerEnter () {
		}

		private void OnTriggerExit (Collider other) {
		}


}
