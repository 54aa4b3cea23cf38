using UnityEngine;

/// <summary>
/// NPC List entity
/// holde npcs for spawn
/// </summary>

public class entity_npcList : MonoBehaviour
{
	public npcW[] npcWaves;
	public aN aNpc;
	
	public bool isBossLevel;
	
    public e.SP levelE;
    
	/// <summary>
	/// Serializable so wave and single npc data can be set in the inspector.
	/// </summary>
	[System.Serializable]
	public class npcW
	{
		public GameObject[] npcCache;
		public Vector2[] npcMinMax;
		//min max hold npc cache modulator and max number of allowed npcs on a level
		
		public int npcCacheMaxLength;
		
	} //end of class
	
	[System.Serializable]
	public class aN
	{
		
		public GameObject aNpc;
		public int aNpcMin;
		public int aNpcMax;
	} //end of class
} //end of class
