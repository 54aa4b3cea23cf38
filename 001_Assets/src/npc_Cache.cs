/*
 * Copies scene references set in the inspector into static fields during Awake, so other code can
 * reach them without this component; a later Awake overwrites them.
 */
using UnityEngine;

public class npc_Cache : MonoBehaviour {
	public Transform spointsRoot;
	public Transform bossSpawnPoint;
	public Transform cShakeTr;
	public Camera cinematicCamera;
	public Transform[] bossTargets;
	public static Transform[] npcSpPoints;
	public static Transform[] bTargets1;
	public static Transform[] bTargets2;
	public static Transform[] bTargets;
	public static Transform boss_spawnPoint;
	public static Transform cineShakeTr;
	public static Camera cineCam;

	void Awake(){
		// GetComponentsInChildren also returns spointsRoot's own transform, at index 0.
		npcSpPoints = spointsRoot.GetComponentsInChildren<Transform>();
		
		// With no boss targets, the static target arrays keep their earlier values.
		if(bossTargets != null && bossTargets.Length > 0){
			bTargets1 = bossTargets;
			// Shallow copy, so reversing bTargets2 leaves bossTargets' order intact.
			bTargets2 = (Transform[])bTargets1.Clone();
			System.Array.Reverse(bTargets2);
			// Same length as the targets; every entry starts null.
			bTargets = new Transform[bTargets1.Length];
		}
		
		if(bossSpawnPoint == null) {
			boss_spawnPoint = null;
			cineCam = null;
			// The cinematic camera is disabled in both branches.
			if(cinematicCamera != null) { cinematicCamera.enabled = false; }
			cineShakeTr = null;
		} else {
			boss_spawnPoint = bossSpawnPoint;
			cineCam = cinematicCamera;
			cineShakeTr = cShakeTr;
			if(cinematicCamera != null) { cinematicCamera.enabled = false; }
		}
	}

}
