using UnityEngine;
using System.Collections.Generic;

public class entity_physicsPropList : MonoBehaviour {
	//used to single-loop instead of two
	public GameObject[] physPropList;
	//used only internally
	public static Dictionary <string, GameObject> physPropDict;
	int i;
	//min and max spawned props are statics, because when object itself is disabled we need those number to be able to access
	public int pMin;
	public int pMax;
	public static int propCountMin;
	public static int propCountMax;
	
	// Use this for initialization
	void Awake () 
	{
		if(physPropDict != null)
		{
			physPropDict.Clear();
		}
		
		if(physPropList != null)
		{
			physPropDict = new Dictionary <string, GameObject>();
			for(i=0;i<physPropList.Length;i++)
			{
				// Keys are the array index as text, so physPropList[2] is stored under "2".
				physPropDict.Add(i.ToString(), physPropList[i]);
			}
			
			// Zero means unset, so inspector values of 0 and 0 become 1 and 2.
			if(pMin == 0)
			{
				pMin = 1;
			}
			
			if(pMax == 0)
			{
				pMax = 2;
			}
			
			// The statics are set before On_Start so spawning sees this list's counts.
			propCountMax = pMax;
			propCountMin = pMin;
			entity_propSpawnPoints.Instance.On_Start();
		}
		else
		{
			if(Application.isEditor)
			{
				Debug.Log("No props in entity_physicsPropList!!!");
			}
		}
	}
}
