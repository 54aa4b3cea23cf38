/*
 * Sends setIsMove to components on this object and its parents.
 */
using UnityEngine;

public class npc_MoveLeg : MonoBehaviour {
	
	public void legSetIsMove(){
		SendMessageUpwards("setIsMove");
	}
}
