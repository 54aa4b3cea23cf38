/*
 * Shared singleton that delays a callback. run plays the chosen transition effect, waits wait
 * seconds of real time, then sends the stored method name to the target object. Only one wait runs
 * at a time, and calls made during it are dropped (logged in the editor). beginfadeIn and
 * beginfadeOut instead send the message at once, with no delay.
 */
using UnityEngine;
using System.Collections;

public class entity_fxWait : MonoBehaviour {
	
	public static entity_fxWait Instance;
	public bool isScreenFade;
	
	public AudioSource aSrc;
	
	public ParticleSystem[] pFx;
	
	public Transform[] turnOffs;
	
	public float wait;
	
	private int i;
	/// <summary>
	/// Holds the callback name for the current wait; it changes only when no wait is running.
	/// </summary>
	private string message;
	
	public WFX transitionFx;
	[HideInInspector]
	public enum WFX{
		NONE,
		DISTORT
	}
	
	private bool isWaiting;
	void Awake(){
		Instance = this;
		isWaiting = false;
		isScreenFade = false;
	}
	//fade in.out
	public void beginfadeIn( GameObject go , string msg ){
		go.SendMessage( msg );
	}
	
	public void beginfadeOut( GameObject go , string msg ){
		go.SendMessage( msg );
	}
	//run
	public void run( GameObject tGameObject , string msg ){
		if(!isWaiting){
			isWaiting = true;
			message = msg;
			switch(transitionFx){
				case WFX.DISTORT:
					if(aSrc != null) aSrc.Play();
					if(turnOffs != null && turnOffs.Length > 0){
						// Only the first turnOffs entry is deactivated.
						turnOffs[0].gameObject.SetActive( false );
					}
					if(pFx != null){
						for(i = 0; i < pFx.Length; i++){
							pFx[i].Stop();
							// Stop, Clear, then Play restarts each particle effect from empty.
							pFx[i].Clear();
							pFx[i].Play();
						}
					}
					StartCoroutine( waitFx( tGameObject ) );	
				break;
				default:
					if(aSrc != null) aSrc.Play();
					StartCoroutine( waitFx( tGameObject ) );	
				break;
			}
		}
		else{
			if(Application.isEditor){
				Debug.Log("!!!!!Received go " + tGameObject.name + " msg: " + msg + " while isWaiting true!!!!!!!!");
			}
		}
	}
	
	private float pauseEndTime;
	IEnumerator waitFx( GameObject targetGameObject ){
		while (true){
			// realtimeSinceStartup ignores Time.timeScale, so the wait also ends while the game is
			// paused; the outer loop runs once because of the break.
			pauseEndTime = Time.realtimeSinceStartup + wait;
			while (Time.realtimeSinceStartup < pauseEndTime){
				yield return 0;
			}
			break;
		}
		// The flag clears before the callback, so the callback itself may call run again.
		isWaiting = false;
		// RequireReceiver makes Unity log an error if the target has no method of that name.
		targetGameObject.SendMessage( message , SendMessageOptions.RequireReceiver );
	}
}
