/*
 * Sets the shared step clip to waterStep on entry and back to defStepSound on exit.
 */
using UnityEngine;

public class trigger_Water : MonoBehaviour {
	public AudioClip waterStep;
	public AudioClip defStepSound;

	void Start () {
	
	}

	void OnTriggerEnter(){
		gameData.pStepClip = waterStep;
	}

	void OnTriggerExit(){
		gameData.pStepClip = defStepSound;
	}
	
}
