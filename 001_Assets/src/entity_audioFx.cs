/*
 * Starts its clip silent, then raises the volume by MouseLookY.deltaTime / 10 about every 0.01 s
 * until it reaches targetVolume. fadeInLoop and volumeInc call each other to do this.
 */
using UnityEngine;
using System.Collections;

public class entity_audioFx : MonoBehaviour {
	public AudioSource auSrc;
	public float targetVolume;
	
	private float vol;

	void Awake(){
		vol = 0f;
	}

	void Start () {
		auSrc.volume = 0f;
		auSrc.Play();
		StartCoroutine( fadeInLoop() );
	}
	
	IEnumerator fadeInLoop(){
		yield return new WaitForSeconds( 0.01f );
		volumeInc();
	}
	
	void volumeInc(){
		vol = auSrc.volume + MouseLookY.deltaTime / 10f;
		// Once the next step would reach or pass the target, the volume is set exactly to it and
		// the loop ends; a target of 0 ends at once.
		if(vol < targetVolume){
			auSrc.volume = vol;
			StartCoroutine( fadeInLoop() );
		}
		else{
			auSrc.volume = targetVolume;
		}
	}

}
