/*
 * Fills actualStageNpcList with the distinct names of npcCache entries found across every wave of
 * npcList[ind].
 */
using UnityEngine;
using System.Collections.Generic;

public class levelCodeList : MonoBehaviour {
	public entity_npcList[] npcList;
	public List<string> actualStageNpcList;
	private int i;
	private int j;
	
	public void actualizeStageNpcListByIndex(int ind){
		// The list is replaced on each call, so a null entry leaves it empty.
		actualStageNpcList = new List<string>();
		if(npcList[ind] != null) { 
			for(i = 0; i < npcList[ind].npcWaves.Length; i++){
				for(j = 0; j < npcList[ind].npcWaves[i].npcCache.Length; j++){
					// Linear Contains check keeps only the first occurrence of each name, in wave
					// order.
					if(!actualStageNpcList.Contains( npcList[ind].npcWaves[i].npcCache[j].name) ){
						actualStageNpcList.Add( npcList[ind].npcWaves[i].npcCache[j].name );
					}
				}
			}
		} else {
			if(Application.isEditor){ Debug.Log("npcList is NULL at index: "+ind); }
		}
	}
	
}
