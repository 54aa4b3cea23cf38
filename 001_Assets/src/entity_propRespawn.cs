/*
 * After a random delay, shows the spawn effect and, one second later, activates the stored object.
 */
using UnityEngine;
using System.Collections;

public class entity_propRespawn : MonoBehaviour {
	public GameObject obj2spawn;
	public GameObject spawnFx;
	
	//we control and set time manually 16-45 seconds
	
	
	public void startR()
	{
		// The lower bound itself is random. For example, an inner value of 20 gives a delay
		// between 20 and 45 seconds.
		StartCoroutine(waitRespawn(Random.Range(Random.Range(16f, 29f), 45)));
	}
	
	private IEnumerator waitRespawn(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if(spawnFx != null)
		{
			spawnFx.SetActive (true);
		}
		if(obj2spawn != null)
		{
			StartCoroutine(respawn());
		}
	}
	
	
	private IEnumerator respawn()
	{
		yield return new WaitForSeconds(1f);
		obj2spawn.SetActive (true);
	}
}
