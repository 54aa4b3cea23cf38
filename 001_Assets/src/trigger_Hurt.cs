/*
 * Damages a player who touches this trigger, at most once every tWait seconds. Enter and stay
 * events both go to handleColl. It checks the other object's tag, sets isTriggered and starts
 * triggerWait to clear it again. It then reports damage for that player, with this object's tag
 * and position, and plays that player's particles and the shared sound. Enabling or disabling the
 * object stops a pending reset and clears the flag, so the trigger never stays locked.
 */
using UnityEngine;
using System.Collections;

public class trigger_Hurt : MonoBehaviour {
	public float destroyAfter = 0f;
	public ParticleSystem hurtPfx1;
	public ParticleSystem hurtPfx2;
	public AudioSource asrc;
	public float tWait = 0.05f;

	[HideInInspector]public float startTime;

	bool isTriggered = false;

	void Awake(){
		isTriggered = false;

	}
	void OnEnable () {
		StopAllCoroutines();
		isTriggered = false;
	}
	void OnDisable(){
		StopAllCoroutines();
		isTriggered = false;
	}

	void Start (){
		// A zero destroyAfter keeps the object alive; any other value destroys it that many
		// seconds after Start.
		if( destroyAfter != 0 ){
			Destroy(gameObject,destroyAfter);
		}
		
		startTime = Time.time;
		
	}

	void handleColl (Collider other) {

		if (!isTriggered) {
					
			switch(other.tag){
				case "Player1":
					
					isTriggered = true;
					StartCoroutine (triggerWait ());
					
					game_Manager.p1Items.addDamage(gameObject.tag,transform.position);
					
					if( hurtPfx1 != null ){
						hurtPfx1.Stop();
						hurtPfx1.Clear();
						hurtPfx1.transform.position = other.transform.position;
						hurtPfx1.Play ();
					}
					if( asrc != null ){
						// A random pitch from 0.85 to 1 makes each hit sound a little different.
						asrc.pitch = Random.Range(0.85f,1f);
						asrc.Play();
					}
								
				
				
				break;
				case "Player2":
					
					isTriggered = true;
					StartCoroutine (triggerWait ());					
					
					game_Manager.p2Items.addDamage(gameObject.tag,transform.position);
					if( hurtPfx2 != null ){
						hurtPfx2.Stop();
						hurtPfx2.Clear();
						hurtPfx2.transform.position = other.transform.position;
						hurtPfx2.Play ();
					}
					if( asrc != null ){
						asrc.pitch = Random.Range(0.85f,1f);
						asrc.Play();
					}

				break;
				default:
					if (Application.isEditor) {
						Debug.Log("UNHANDLED TAG : " + other.tag);
					}
				break;
			}
		}


	}
	
	void OnTriggerEnter (Collider other) {
		if (!isTriggered) {
			handleColl (other);
		}
	}
	

	void OnTriggerStay(Collider other){
		if (!isTriggered) {
			handleColl (other);
		}
	}

	IEnumerator triggerWait(){
		yield return new WaitForSeconds (tWait);
		isTriggered = false;
	}
	

}
