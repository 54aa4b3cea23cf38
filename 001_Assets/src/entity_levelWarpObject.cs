/*
 * Warp object whose target level is set from outside and reset to 0 on each enable.
 */
using UnityEngine;

public class entity_levelWarpObject:MonoBehaviour
{
    public Transform lockTarget;
    
	string warpMessage;
	int lockedBy;
    public Collider coll;
    public TextMesh dbText;
    public ParticleSystem ops;
	
	int targetLevel;
	
	void OnEnable ()
	{
		dbText.gameObject.SetActive (false);
		targetLevel=0;
		lockedBy=0;
	} //end of OnEnable
	
	public void setTargetLevel (int stl)
	{
		targetLevel=stl;
	}
	
	public void setTargetLock (int locker)
	{
		lockedBy=locker;
	}
	
/// <summary>
/// Any hit starts loading the stored target level, but only while no warp is in progress; the
/// shared flag blocks further hits.
/// </summary>
public void addDamage(Collision coll)
	{
		if(!trigger_warp2Level.isWarpStarted)
		{  
			trigger_warp2Level.isWarpStarted=true;
			MouseLookY.isLOADING=true;
			entity_WarpToLevelScreen.WTLS.SetActive(false);
			MouseLookY.gameCamera.SendMessage("loadGameLevel",targetLevel);
		}
	}
    
} //end of class
