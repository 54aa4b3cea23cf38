/*
 * Each frame, takes the main agent's position, raises it by a sine bob of amplitude 2, and stores
 * it under "position" in sHash. Start makes the root mover's rigidbody kinematic and fills sHash
 * with its movement entries.
 */
using UnityEngine;
using System.Collections;

public class npc_snake : MonoBehaviour {
	
	public GameObject sRootMover;
	public Hashtable sHash;

	public GameObject mAgent; // main agent
	private int sState;
	
	private Vector3 sMovePos;
	
	private float sChaseSpeed = 1.0f;

	private void Start () {
		
		sRootMover.GetComponent<Rigidbody>().isKinematic = true;
	
		sHash = new Hashtable();
		sHash.Add ("position", mAgent.transform.position);
		sHash.Add ("orienttopath", true);
		sHash.Add("looktime", 1.0f);
		sHash.Add ("time", sChaseSpeed);

		
		
		sMovePos = new Vector3(0,0,0);
	}
	
	

	private void Update () {
		sMovePos = mAgent.transform.position;
		sMovePos =mAgent.transform.position ;
		
				
		// For example, at Time.time = π/2 the target is 2 units above the agent.
		var yPos = Mathf.Sin(Time.time) * 2;
		sMovePos.y = sMovePos.y + yPos;
		
		
		
		
		sHash["position"] = sMovePos;	
		
		
		
		switch (sState) {
			case 0:
				//Idling
				break;
			}
		
	}
}
