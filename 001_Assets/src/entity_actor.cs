/*
 * Handles MESSAGE calls sent by value. LIGHT_SWITCH toggles this object's Light if it has one, and
 * any other value only logs in the editor.
 */
using UnityEngine;

public class entity_actor : MonoBehaviour {

	public entity_actor () {
	
	}
	
	void MESSAGE (Ents.E Msg) {
		switch (Msg) {
			case Ents.E.LIGHT_SWITCH:
				if(GetComponent<Light>() != null ){
					if(GetComponent<Light>().enabled){
						GetComponent<Light>().enabled = false;
					}
					else{
						GetComponent<Light>().enabled = true;
					}
				}
				break;
			default:
				if (Application.isEditor) {
					Debug.Log(gameObject.name + " received: " + Msg + " and do not know what to do!!!");
				}
				break;
		}
	}
}
