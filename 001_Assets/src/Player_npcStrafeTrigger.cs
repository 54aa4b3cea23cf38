/*
 * Latches inColl when an EnemyTarget-tagged collider enters this trigger; re-enabling the object
 * clears the latch.
 */
using UnityEngine;

public class Player_npcStrafeTrigger : MonoBehaviour
{
	public Transform ps;

	private bool inColl;

	void OnEnable()
	{
		inColl = false;
	}
	void OnTriggerEnter(Collider coll)
	{
		if (!inColl) {
			switch (coll.gameObject.tag) {
			case "EnemyTarget":
				inColl = true;
				break;
			default:
				break;
			}
		}
	}
}
