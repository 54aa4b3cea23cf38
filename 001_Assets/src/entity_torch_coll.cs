/*
 * Passes an addDamage message on as addDMG to this object and its parents.
 */
using UnityEngine;

public class entity_torch_coll : MonoBehaviour {
	void addDamage(){
		SendMessageUpwards("addDMG");
	}
}
