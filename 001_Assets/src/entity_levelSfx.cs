/*
 * Static instance that moves an assigned transform to a set far position when the level ends.
 */
using UnityEngine;

public class entity_levelSfx:MonoBehaviour
{
	public Transform tr;
	public Vector3 awayPos;
	
	public static entity_levelSfx Instance;
	
	void Awake ()
	{
		Instance=this;
	}
	
	public void OnLevelEnd ()
	{
		if(tr!=null)
			tr.position = awayPos;
		else
		if(Application.isEditor)
			Debug.Log("NO trSFX ON LEVEL");
	} //end of xxx
	
} //end of class
