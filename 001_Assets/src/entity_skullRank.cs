/*
 * Hides every rank object on each enable; SetRank then shows the one at its index.
 */
using UnityEngine;

public class entity_skullRank : MonoBehaviour {
	public GameObject[] Ranks;
	int i;
	
	void OnEnable()
	{   
		if(Application.isEditor)
		{
		Debug.Log("set off all skranks - " + gameObject.name);
		}
		for(i=0;i<Ranks.Length;i++)
		{
			Ranks[i].SetActive(false);
		}
	}
	
	public void SetRank(int sr)
	{
		if(Application.isEditor)
		{
			Debug.Log("setrank - "+sr);
		}
		// A negative rank leaves all ranks hidden.
		if(sr >= 0)
		{
			Ranks[sr].SetActive(true);
		}
	}
}
