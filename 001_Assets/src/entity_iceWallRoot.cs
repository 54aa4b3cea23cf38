/*
 * Turns on a set of ice wall pieces, waits a fixed delay, then removes them one at a time at short
 * random intervals and finally hides the root object.
 */
using UnityEngine;
using System.Collections;

public class entity_iceWallRoot : MonoBehaviour
{
	public Collider[] colliders;
	public Renderer[] meshRs;
	
	int i;
	int j;
	
	void OnEnable ()
	{
		i=0;
		while (i<colliders.Length)
		{
			colliders[i].enabled=true;
			meshRs[i].enabled=true;
			i++;
		}
		
		j=0;
		
		StartCoroutine (iceBaseWait ());
	} //end of OnEnable
	
	
	
	IEnumerator iceBaseWait ()
	{
		yield return new WaitForSeconds (5.14f);
		StartCoroutine (iceWallEnd ());
	} //end of IEnumerator
	
	
	IEnumerator iceWallEnd ()
	{
		yield return new WaitForSeconds (0.1f+Random.value*0.1f);
		iceWallOff ();
	}
	
	/// <summary>
	/// Steps j through the colliders in order and asks each still-enabled piece to destroy itself;
	/// after the last index it waits 1.5 seconds and deactivates the root.
	/// </summary>
	void iceWallOff () {
		if (colliders[j].enabled) colliders[j].gameObject.SendMessage ("selfDestroy");
		
		if (j<colliders.Length-1){
		j++;
		StartCoroutine (iceWallEnd ());
		}
		else{
			StopAllCoroutines ();
			StartCoroutine (iceWallRootEnd ());
		}
	} //end of xxx
	
	IEnumerator iceWallRootEnd () {
		yield return new WaitForSeconds (1.5f);
		gameObject.SetActive (false);
	}
	
} //end of class
