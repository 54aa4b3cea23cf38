/*
 * Hides the debug display unless isDebugOn is set; trigger entries are ignored.
 */
using UnityEngine;

public class entity_rss_point : MonoBehaviour {
	public bool isDebugOn;
	public TextMesh debugInf1;
	public TextMesh debugInf2;
	public GameObject debugRoot;
	
	void Awake()
	{

		if(!isDebugOn)
		{
			debugRoot.SetActiveRecursively(false);
		}
	}
	void OnTriggerEnter(Collider otherC)
	{


	}
}
