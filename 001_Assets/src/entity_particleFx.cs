using UnityEngine;
using System.Collections;

/// <summary>
/// Entity particle fx.
/// Script for particle effects on screen
/// </summary>
public class entity_particleFx : MonoBehaviour
{
    public ParticleSystem[] pSystem;
	int i;

    public void PfxEnabled()
    {
		i = 0;
		while(i<pSystem.Length)
		{
			pSystem[i].Stop();
			pSystem[i].Clear();
			i++;
		}
		// Playback starts at end of frame, after the stop and clear.
		StartCoroutine(waitAFrame());
    } //end of xxx

	
	IEnumerator waitAFrame() {
		yield return new WaitForEndOfFrame();

		i=0;
		while(i<pSystem.Length)
		{
			pSystem[i].Play();
			i++;
		}
		// Lifetime follows the first system's duration plus 0.2 s, so pSystem must not be empty.
		StartCoroutine(waitForEnd(pSystem[0].duration+0.2f));

	} //end of xxx
	
	IEnumerator waitForEnd(float w) {
		yield return new WaitForSeconds(w);
		i=0;
		while(i<pSystem.Length)
		{
			pSystem[i].Stop();
			pSystem[i].Clear();
			i++;
		}
		transform.position=game_Manager.safepos;
		gameObject.SetActive(false);
	}
	
	
} //end of class
