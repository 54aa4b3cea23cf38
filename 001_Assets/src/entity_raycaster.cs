/*
 * Every raycastRate seconds of real time, unaffected by time scale, casts a ray up to 20 units
 * from rcStart toward rcPoint. When the ray hits a player whose ITEM_P_INPUT entry is not myId, it
 * attaches device myId to that player.
 */
using UnityEngine;

public class entity_raycaster : MonoBehaviour {
	public int myId;
	public float raycastRate;
	public Transform rcStart;
	public Transform rcPoint;
	public menu_gameMenu gameMenu;
	public string MSG;
	public LayerMask rcMask;
	
	float startTime;
	RaycastHit hit;
	
	void OnEnable()
	{
		// Restarts the interval on each enable, so the first cast comes one full interval later.
		startTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Time.realtimeSinceStartup - startTime > raycastRate)
		{
			
			startTime = Time.realtimeSinceStartup;
			if(Physics.Raycast(rcStart.position, (rcPoint.position - rcStart.position), out hit, 20, rcMask))
			{
				if(hit.collider.tag == "Player1" && menu_gameMenu.ITEM_P_INPUT[1] != myId)
				{
					gameMenu.attachDevice(1, myId);
				}
				
				if(hit.collider.tag == "Player2" && menu_gameMenu.ITEM_P_INPUT[2] != myId)
				{
					gameMenu.attachDevice(2, myId);
				}
			}
		}
	}
}
