using UnityEngine;

public static class gameData {
	public static float gibWait = 8f;
	public static float pStakeDmg = 10f;
	public static float playerGravityDefault = 20f;
	/// <summary>
	/// This copies the default once at type initialization; later changes to the default do not
	/// carry over.
	/// </summary>
	public static float playerGravity = playerGravityDefault;
	public static AudioClip pStepClip;

	// Monte-Carlo (rejection) random: a value in [0,1], larger values more likely.
	public static float monteCarloRnd(){
		float r1;
		while(true){
			r1 = Random.value;
			// r1 is kept with probability r1, so the density is 2r. Example: a result above 0.5
			// has probability 0.75.
			if(Random.value < r1){
				return r1;
			}
		}
	}
}
