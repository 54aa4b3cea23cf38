/*
 * Stops every particle system in ps; swait does the same after one second.
 */
using UnityEngine;
using System.Collections;

public class npc_startSpawnFx : MonoBehaviour {
	
	public ParticleSystem[] ps; //swarm all
	private int i;
	private int j;

	public void stopSpawnFx () {
	

		for (j=0; j < ps.Length; j++) {
			 ps[j].Stop();
		}
		
		if (Application.isEditor) Debug.Log(this.gameObject.name + " particle stopped");
	
	
	}



	private IEnumerator swait () {
		yield return new WaitForSeconds (1);
		stopSpawnFx ();
	}	



}
