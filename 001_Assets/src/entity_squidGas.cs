/*
 * Runs a short-lived hazard object that, on each enable, either steers toward the closest player
 * (skull), gets a single push (rh ball) or just waits out its start effect. Trigger contacts send
 * addDamage to the touched object, with a 0.1 s lockout so staying inside deals repeated hits, and
 * play a hurt sound when a living player is hit. When the start timer ends, startFxWait marks the
 * object over, turns off its effect child and plays the end effects, then endWait deactivates the
 * object or its whole root.
 */
using UnityEngine;
using System.Collections;

public class entity_squidGas : MonoBehaviour {
	[HideInInspector]public float startTime;
	public trigger_Hurt triggerHurt;
	public ParticleSystem startFx;
	public ParticleSystem endFx;
	public AudioSource endSfx;
	public AudioSource hurtSfx;
	public GameObject turnOffthis;
	public bool isSkullBall;
	public bool isRhBall;
	public bool isPmaster;
	public Rigidbody rbSelf;
	private bool isTriggered;
	private bool isOver;
	private int skullTarget;
	private Vector3 p1t;
	private Vector3 p2t;
	private void OnEnable () {
		if(isRhBall) rbSelf.maxDepenetrationVelocity = 4.0f;//set this because we want better collider mathematics because if slow hits electricity player, get first hurt and other one doesn't
		// Clears coroutines left from an earlier activation so timers and steering start fresh.
		StopAllCoroutines();
		isOver=false;
		isTriggered=false;
		startTime=Time.time;
		if(isSkullBall){
			StartCoroutine(startFxWait(4));
			transform.parent.gameObject.layer=13;
			skullTarget=0;
			skullTarget=game_Manager.getClosestPlayer(transform.position);
			StartCoroutine(skullMove());
		} else if(isRhBall){//electricity ball
			skullTarget=0;
			skullTarget=game_Manager.getClosestPlayer(transform.position);
			switch(skullTarget){
			case 1:
				// Points from the player to this object, so the push is upward and away from that
				// player.
				p1t=transform.position - game_Manager.p1Items._transform.position;
				rhBallAddForce(Vector3.up+p1t);
				break;
			case 2:
				p2t=transform.position - game_Manager.p2Items._transform.position;
				rhBallAddForce(Vector3.up+p2t);
				break;
			default:
				rhBallAddForce(Vector3.up);
				break;
			}
			// The rh ball lasts a fixed 7 s, the skull 4 s.
			StartCoroutine(startFxWait(7));
		} else {
			if(startFx!=null)StartCoroutine(startFxWait(startFx.duration));
		}
	}
	IEnumerator skullMove(){
		// Steering loop: 0.02 to 0.03 s pause, then skullM adds force on the next physics step and
		// restarts this wait; it ends only when startFxWait stops all coroutines.
		yield return new WaitForSeconds(0.02f+(UnityEngine.Random.value*0.01f));
		StartCoroutine(skullM());
	}
	IEnumerator skullM(){
		yield return new WaitForFixedUpdate();
		if(skullTarget==1 || skullTarget==2){
			if(skullTarget==1 && game_Manager.isPLAYER1){
				skullAddforce(game_Manager.p1Items.transform.position);
			} else if(game_Manager.isPLAYER2){
				skullAddforce(game_Manager.p2Items.transform.position);
			}
			StartCoroutine(skullMove());
		}
	}
	void rhBallAddForce(Vector3 target){
		// VelocityChange adds the scaled vector to velocity directly, ignoring mass; speed is then
		// capped at 4.7.
		rbSelf.AddForceAtPosition(target*0.01f,transform.position+(transform.forward*0.1f),ForceMode.VelocityChange);
		rbSelf.velocity=Vector3.ClampMagnitude(rbSelf.velocity,4.7f);
	}
	IEnumerator rballMove(Vector3 target){
		yield return new WaitForSeconds(0.2f);
		yield return new WaitForFixedUpdate();
		rhBallAddForce(target);
	}
	void skullAddforce(Vector3 target){
		// Negating the away-from-target direction points at the target; constant 0.5 acceleration
		// with speed capped at 1.7 gives slow homing.
		rbSelf.AddForceAtPosition((transform.position - target).normalized* -0.5f,transform.position+(transform.forward*0.1f),ForceMode.Acceleration);
		rbSelf.velocity=Vector3.ClampMagnitude(rbSelf.velocity,1.7f);
	}
	void OnTriggerEnter(Collider other){
		do_handleTrigger(other);
	}
	void OnTriggerStay(Collider other){
		do_handleTrigger(other);
	}
	void do_handleTrigger(Collider other){
		if(!isOver && !isTriggered){
			// The root player objects are skipped, so damage goes only to other colliders, such as
			// player child parts.
			if(other.name != "PLAYER1" && other.name != "PLAYER2"){
				isTriggered=true;
				other.gameObject.SendMessage("addDamage",gameObject);
				if(hurtSfx!=null){
					if(other.gameObject.layer==15){//15 layer ==Player1
						if(game_Manager.p1Items!=null && game_Manager.p1Items.playerWalk.PLAYER!=Player_walk.P.DEATH){
							hurtSfx.pitch=UnityEngine.Random.Range(0.9f,1.1f);
							hurtSfx.Play();
						}
					} else if(other.gameObject.layer==29){//p2
						if(game_Manager.p2Items!=null && game_Manager.p2Items.playerWalk.PLAYER!=Player_walk.P.DEATH){
							hurtSfx.pitch=UnityEngine.Random.Range(0.9f,1.1f);
							hurtSfx.Play();
						}
					}
				}
				StartCoroutine(triggerWait());
			}
		}
	}
	IEnumerator startFxWait(float wait){
		yield return new WaitForSeconds(wait);
		isOver=true;
		if(turnOffthis!=null)turnOffthis.SetActive(false);
		if(isSkullBall){
			// Layer 2 is Unity's built-in Ignore Raycast layer.
			transform.parent.gameObject.layer=2;
			StopAllCoroutines();
		}
		if(endFx!=null)endFx.Play();
		if(endSfx!=null)endSfx.Play();
		// Started after StopAllCoroutines, so the skull case does not cancel it; the delay is the
		// end effect's duration plus 1 s, or 1 s without one.
		StartCoroutine(endWait((endFx!=null?endFx.duration:0)+1));
	}
	IEnumerator endWait(float ew){
		yield return new WaitForSeconds(ew);
		if(isPmaster){
			gameObject.gameObject.SetActive(false);
		} else {
			// Non-pmaster objects deactivate their whole root hierarchy, not just themselves.
			gameObject.gameObject.transform.root.gameObject.SetActive(false);
		}
	}
	IEnumerator triggerWait(){
		yield return new WaitForSeconds(0.1f);
		isTriggered=false;
	}
}
