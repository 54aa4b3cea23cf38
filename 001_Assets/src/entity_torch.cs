/*
 * Fades a torch light up while something is inside its trigger and down after it leaves, with a
 * looping sound that runs only while it is occupied. Awake saves the inspector intensity as the
 * target and starts dark. addDMG switches the torch off for good, after which trigger events do
 * nothing.
 */
using UnityEngine;
using System.Collections;

public class entity_torch : MonoBehaviour {
	public AudioSource torchSound;
	public Light torchLight;
	public ParticleEmitter torchEmitr;
	private bool isTorchOn;
	private float mdLight_Power;
	private float mdLight_PowerTemp;
	void Awake () {
		mdLight_Power=torchLight.intensity;
		torchLight.intensity=0;
	}
	void Start () {
		torchSound.outputAudioMixerGroup=MouseLookY.amg_sfx;
		isTorchOn=true;
	}
	void OnTriggerEnter () {
		if (isTorchOn) {
			if (!torchSound.isPlaying){
				torchSound.enabled=true;
				torchSound.Play();
			}
			// Stops any fade chain running in the other direction so the two don't fight over
			// intensity.
			StopAllCoroutines();
			mdLight_PowerTemp=torchLight.intensity;
			entityWakeUpLooper();
		}
	}
	void OnTriggerExit () {
		if (isTorchOn) {
			if (torchSound.isPlaying) {
				torchSound.Stop();
				torchSound.enabled=false;
			}
			StopAllCoroutines();
			mdLight_PowerTemp=torchLight.intensity;
			entitySleepLooper();
		}
	}
	void addDMG(){
		if(isTorchOn){
			if(Application.isEditor)Debug.Log("torch:killed");
			isTorchOn=false;
			torchEmitr.emit=false;
			torchEmitr.ClearParticles();
			torchLight.enabled=false;
			if(torchSound.isPlaying){
				torchSound.enabled=false;
			}
		}
	}
	void entityWakeUpLooper(){
		if(torchLight.intensity < mdLight_Power){
			// Each step adds 0.04 every 0.01 s; the else branch snaps any overshoot, so 0.98 to
			// 1.02 becomes 1.0 with a target of 1.0.
			StartCoroutine(entityWakeUp(0.01f));
		} else {
			torchLight.intensity=mdLight_Power;
		}
	}
	IEnumerator entityWakeUp (float wTime){
		yield return new WaitForSeconds (wTime);
		torchLight.intensity=torchLight.intensity+0.04f;
		entityWakeUpLooper();
	}
	void entitySleepLooper(){
		if(torchLight.intensity > 0){
			StartCoroutine(entitySleep(0.01f));
		} else {
			// Snaps a final negative step such as -0.02 back to zero.
			torchLight.intensity=0;
		}
	}
	IEnumerator entitySleep (float sTime){
		yield return new WaitForSeconds (sTime);
		torchLight.intensity=torchLight.intensity-0.04f;
		entitySleepLooper();
	}
}
