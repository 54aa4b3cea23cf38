/*
 * Plays the train clip again and again, each time after a random delay, and skips a turn while it
 * is still playing; the loop never stops.
 */
using UnityEngine;
using System.Collections;

public class entity_train : MonoBehaviour {
	public Animation trainAnimation;
	public AnimationClip trainClip;
	void Awake (){
		trainAnimation.playAutomatically=false;
	}
	void Start(){
		trainAnimation.clip=trainClip;
		trainWait();
	}
	void trainWait(){
		// Even odds: 0.25 to 1.25 s, or 1.0 to 1.7 s.
		if(UnityEngine.Random.value>0.5f){
			StartCoroutine(trainWaitCo(UnityEngine.Random.Range(0.25f,1.25f)));
		} else {
			StartCoroutine(trainWaitCo(UnityEngine.Random.Range(1.0f,1.7f)));
		}
	}
	IEnumerator trainWaitCo(float wait){
		yield return new WaitForSeconds(wait);
		if(!trainAnimation.isPlaying){
			trainAnimation.Play();
			trainWait();
		} else {
			trainWait();
		}
	}
}
