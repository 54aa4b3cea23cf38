/*
 * Puts its object on layer 8 and deactivates every non-player object that enters or leaves it.
 * Players are only sent stopBone, which needs no receiver.
 */
using UnityEngine;

public class trigger_Remove : MonoBehaviour {

	void Awake () {
		gameObject.layer = 8;
	}

	void OnTriggerEnter (Collider other) {		
		if (other.tag == "Player1" || other.tag == "Player2") {
			other.SendMessage("stopBone",SendMessageOptions.DontRequireReceiver);
		}
		else {


		
			if (other.tag == "EnemyTarget" && Application.isEditor) {
				Debug.Log(other.gameObject.name + " turned off by trigger_remove");
			}
			

			// Layer 13 objects get physPropDead first, while they are still active, and are then
			// deactivated.
			if(other.gameObject.layer == 13){
				other.gameObject.SendMessage("physPropDead",SendMessageOptions.DontRequireReceiver);//prop chain
				other.gameObject.SetActive(false);
			}else{
				other.gameObject.SetActive(false);
			}

		}
	}

	void OnTriggerExit( Collider other){
		if (other.tag == "Player1" || other.tag == "Player2") {
			other.SendMessage("stopBone",SendMessageOptions.DontRequireReceiver);
		}else{
			if (Application.isEditor) {
				Debug.Log(other.gameObject.name + " turned off by trigger_remove");
			}
			other.gameObject.SetActive(false);
		}
		
	}
}
