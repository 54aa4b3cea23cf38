/*
 * When doStartupGravityScaleUp is set, Start drops gameData.playerGravity to 0.1, then raises it
 * by one after each short coroutine wait until it reaches the default.
 */
using UnityEngine;
using System.Collections;

public class Player_levelStartUtils : MonoBehaviour
{
	public GameObject playerViewSmokeParticles;
	public bool isPlayerParticleFogOn;
	public bool doStartupGravityScaleUp;

	void Awake()
	{
	}
	void Start()
	{
		if (doStartupGravityScaleUp) {
			gameData.playerGravity = 0.1f;
			startGravity ();
		}
	}
	void startGravity()
	{
		// With a default of 10, gravity goes 0.1, 1.1 … 9.1; 9.1 is not below 9, so it snaps to
		// 10.
		if (gameData.playerGravity < gameData.playerGravityDefault - 1) {
			gameData.playerGravity += 1f;
			StartCoroutine (gravScaleWait ());
		}
		else
			gameData.playerGravity = gameData.playerGravityDefault;
	}
	IEnumerator gravScaleWait()
	{
		yield return new WaitForSeconds(0.001f);
		startGravity ();
	}
}
