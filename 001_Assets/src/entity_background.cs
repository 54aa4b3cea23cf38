/*
 * Builds a static lookup of background materials keyed by asset name. Each Awake replaces it, so
 * the latest instance's list is the one in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class entity_background : MonoBehaviour {
	public Material[] bgMaterials;
	//dict
	public static Dictionary<string,Material> bgMatsDict;
	
	private int i;
	
	void Awake(){
		if(bgMatsDict != null){//remove from previous levels
			bgMatsDict.Clear();
		}

		if(bgMaterials != null){
			bgMatsDict = new Dictionary<string, Material>();
			for (i = 0; i < bgMaterials.Length; i++) {
				// Dictionary.Add throws on a repeated key, so every material in bgMaterials needs
				// a distinct name.
				bgMatsDict.Add( bgMaterials[i].name , bgMaterials[i] );
			}
		}
		else if(Application.isEditor){
			Debug.Log("No mats in entity_background/bgMaterials!!!");
		}
	}
}
