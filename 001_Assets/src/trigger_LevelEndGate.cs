/*
 * Ends the level when a living player walks into this gate, or when timeUp is called. Awake stores
 * the object in the static LEG and deactivates it, so it does nothing until it is activated. Each
 * enable clears the static flags and records the time. The first arrival stops both players at the
 * gate, checks achievements, records the level time, pauses the game and plays the end sounds;
 * after that, pIn blocks any repeat. Two chained 1.2-second coroutines close the curtains and then
 * show the victory screen.
 */
using UnityEngine;
using System.Collections;

public class trigger_LevelEndGate : MonoBehaviour {
	public AudioSource auSrc;
	public AudioSource gateLoop;

	public Transform tTarget;

	public static GameObject LEG;

	public static bool pIn = false;
	
	public static bool p1in = false;
	public static bool p2in = false;

	
	float startLEGTime = 0;

	void Awake(){
		pIn = false;
		LEG = gameObject;
		gameObject.SetActive(false);
	}
	
	void OnEnable () {
		pIn = false;
		p1in = false;
		p2in = false;
		startLEGTime = Time.time;
	}

	void OnLevelEndSfx(){
		gateLoop.Stop();
		auSrc.Play();
		entity_levelSfx.Instance.OnLevelEnd();
	}

	/// <summary>
	/// Runs the end sequence with no one at the gate. It stops the players, but it records no level
	/// time, achievements or last-played level.
	/// </summary>
	public void timeUp () {
		if (game_Manager.isPLAYER1) {			
			game_Manager.p1Items.playerWalk.onLevelEndGate();
		}
				
		if (game_Manager.isPLAYER2) {
			game_Manager.p2Items.playerWalk.onLevelEndGate();
		}
		
		pIn = true;
		MouseLookY.Instance.changeGAMESTATE (e.GS.PAUSED);
		OnLevelEndSfx ();
		StartCoroutine (waitForPs ());
	}

	void checkPlayerAchi(int pid){
		switch(MouseLookY.GAMEMODE){
			case e.GM.SOLO:
			case e.GM.DUO:
			case e.GM.VERSUS:
			if(pid == 1){
				//one armor-health
				if(game_Manager.p1Items.playerWalk.playerHealth >= 100 && game_Manager.p1Items.playerWalk.playerArmor >= 100){
					AchievementHandler.Instance.IncreaseAchievementProgress (13, 1);
				}
			}

			if(pid == 2){
				//one armor-health
				if(game_Manager.p2Items.playerWalk.playerHealth >= 100 && game_Manager.p2Items.playerWalk.playerArmor >= 100){
					AchievementHandler.Instance.IncreaseAchievementProgress (13, 1);
				}
			}
			break;
			default:
			break;
		}
	}
	void checkTime(){
		switch(MouseLookY.GAMEMODE){
			case e.GM.SOLO:
			case e.GM.DUO:
			case e.GM.VERSUS:
			// The gate must be reached within one second of being enabled. For example, enabled at
			// 40.0 and reached at 40.7 qualifies.
			if( Time.time - startLEGTime < 1){
				AchievementHandler.Instance.IncreaseAchievementProgress (14, 1);
			}
			break;
			default:
			break;
		}
	}

	void OnTriggerEnter (Collider coll) {

		if (coll.tag == "Player1" && !pIn && game_Manager.isPLAYER1 && game_Manager.p1Items.playerWalk.PLAYER != Player_walk.P.DEATH) {	

			if (game_Manager.p1Items.playerWalk.PLAYER == Player_walk.P.DEATH) {
				p1in =false;
				return;
			}

			// WaitForSeconds in the end coroutines uses scaled time, so this keeps those delays at
			// 1.2 real seconds.
			Time.timeScale = 1;

			checkPlayerAchi(1);
			checkTime();
			
			// Stage 27 passes false and every other stage passes true; the Player2 branch does the
			// same in one line.
			if (MouseLookY.Instance.currentStage == 27) {
				MouseLookY.Instance.setLastPlayedLevel(false);
			}else{
				MouseLookY.Instance.setLastPlayedLevel(true);
			}
			
			game_Manager.p1Items.playerWalk.onLevelEndGate();
			
			if (game_Manager.isPLAYER2) {
				game_Manager.p2Items.playerWalk.onLevelEndGate();
			}

			p1in = true;		
		}

		if (coll.tag == "Player2" && !pIn && game_Manager.isPLAYER2 && game_Manager.p2Items.playerWalk.PLAYER != Player_walk.P.DEATH) {

			if (game_Manager.p2Items.playerWalk.PLAYER == Player_walk.P.DEATH) {
				p2in =false;
				return;
			}

			Time.timeScale = 1;

			checkPlayerAchi(2);
			checkTime();
			
			MouseLookY.Instance.setLastPlayedLevel(MouseLookY.Instance.currentStage != 27);

			game_Manager.p2Items.playerWalk.onLevelEndGate();
			
			if (game_Manager.isPLAYER1) {
				game_Manager.p1Items.playerWalk.onLevelEndGate();
			}

			p2in = true;
		}

		// Modes not listed below, the default case, never run the end sequence even with a player
		// inside.
		if (!p1in && !p2in) return;
		switch (MouseLookY.GAMEMODE) {
			case e.GM.SOLO:
			case e.GM.CUSTOM_SOLO:
			if (!pIn) {
				// Solo modes take levelTime as it stands. Shared modes compute elapsed time; for
				// example, a start at 12.0 and an arrival at 95.5 give 83.5.
				MouseLookY.stat_LevelTime = MouseLookY.levelTime;
				
				pIn = true;
				MouseLookY.Instance.changeGAMESTATE (e.GS.PAUSED);
				OnLevelEndSfx ();
				StartCoroutine (waitForPs ());
			}
			break;
			case e.GM.DUO:
			case e.GM.CUSTOM_DUO:
			case e.GM.CUSTOM_VERSUS:
			case e.GM.VERSUS:
			if (!pIn) {
				MouseLookY.stat_LevelTime =  Time.time - MouseLookY.stat_levelStartTime;
				MouseLookY.Instance.changeGAMESTATE (e.GS.PAUSED);
				pIn = true;
				OnLevelEndSfx ();
				StartCoroutine (waitForPs ());
			}
			break;
		default:
		break;
		
		}						
	}
	
	IEnumerator waitForPs () {
		yield return new WaitForSeconds (1.2f);
		MouseLookY.closeCurtains ();
		
		StartCoroutine (waitForCurtains ());
	}

	IEnumerator waitForCurtains () {
		yield return new WaitForSeconds (1.2f);
		MouseLookY.Instance.hidePanels ();
		game_Manager.gm.playersLeftTheStage();
		entity_VictoryScreen.VCS.SetActive (true);
		entity_VictoryScreen.VCS.SendMessage ("enable");
	}
	       
}
