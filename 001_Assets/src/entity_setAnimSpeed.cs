/*
 * Sets the named clip's playback speed each time the object is enabled.
 */
using UnityEngine;

public class entity_setAnimSpeed : MonoBehaviour {
	public Animation selfAnim;
	public string animClipName;
	public float animClipSpeed;
	
	public void OnEnable()
	{
		selfAnim[animClipName].speed = animClipSpeed;
	}
}
