/*
 * While enabled, plays a random clip after each random pause. With even odds the pause is 2.9–6.7
 * s or 5.9–9.7 s, counted from the start of the previous clip.
 */
using UnityEngine;
using System.Collections;

public class entity_audio_playrandom : MonoBehaviour {
	public AudioSource asrc;
	public AudioClip[] clips;

	void OnEnable(){
		StartCoroutine( playRandom() );
	}
	
	IEnumerator playRandom(){
		if(Random.value > 0.5f){
			yield return new WaitForSeconds( Random.Range( 2.9f, 6.7f ) );
			playRandomClip();
		}
		else{
			yield return new WaitForSeconds( Random.Range( 5.9f, 9.7f ) );
			playRandomClip();
		}
	}
	
	void playRandomClip(){
		if(clips.Length > 0){
			asrc.clip = clips[ Random.Range(0, clips.Length ) ];
			asrc.Play();
		}
		// The wait restarts even when clips is empty, so the loop keeps running without sound.
		StartCoroutine(playRandom());
	}
}
