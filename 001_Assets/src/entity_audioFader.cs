/*
 * Fades one AudioSource in or out with coroutines stepped by MouseLookY.deltaTime. Each public
 * call first stops any running fade, so the latest request wins.
 */
using UnityEngine;
using System.Collections;

public class entity_audioFader : MonoBehaviour {

	public AudioSource auSrc;
	
	public void fadeIn(){
		auSrc.volume = 0f;
		auSrc.Play();
		StopAllCoroutines();
		StartCoroutine( fadein() );
	}
	
	IEnumerator fadein(){
		// At 0.6 per second, a rise from 0 to 0.95 takes about 1.6 s and then snaps to 1.
		while(auSrc.volume < 0.95f){
			auSrc.volume += MouseLookY.deltaTime * 0.6f;
			yield return 0;
		}
		auSrc.volume = 1f;
	}
	
	public void fadeOut(){
		StopAllCoroutines();
		StartCoroutine( fadeout() );
	}
	
	public void fadeOutFast(){
		StopAllCoroutines();
		StartCoroutine( fadefast() );
	}
	
	IEnumerator fadeout(){
		while(auSrc.volume > 0.05f){
			auSrc.volume -= MouseLookY.deltaTime * 0.6f;
			yield return 0;
		}
		auSrc.volume = 0f;
		auSrc.Stop();
	}
	
	IEnumerator fadefast(){
		// At 1.2 per second, a drop from 1 to 0.05 takes about 0.8 s, half the time of fadeout;
		// then it stops playback.
		while(auSrc.volume > 0.05f){
			auSrc.volume -= MouseLookY.deltaTime * 1.2f;
			yield return 0;
		}
		auSrc.volume = 0f;
		auSrc.Stop();
	}
}
