using UnityEngine;

/// <summary>
/// Entity_level settings.
/// This entity holds the scene's settings
/// </summary>
public class entity_levelSettings:MonoBehaviour
{
	public float levelGravity;
	
	public bool isNpcAimHorizontalOnly=true;
	
	public static entity_levelSettings ls;
	
	void Start()
	{
		// The newest started instance replaces any earlier one as ls.
		if(ls!=null)
			ls=null;
		ls=this;
	}
	
} //end of class
