/*
 * Collects resources for the player chosen by playerNum, which must be 1 or 2. While that player
 * is alive, the entering object's resAmount is queued in the game manager, and the object is sent
 * turnOff.
 */
using UnityEngine;

public class trigger_ResCollect : MonoBehaviour {
	public int playerNum = 0;

	int resNum = 0;
	
	void OnTriggerEnter (Collider res) {
		if ( playerNum == 1 && game_Manager.p1Items != null && game_Manager.p1Items.playerWalk.PLAYER != Player_walk.P.DEATH ) {
			resNum = res.gameObject.GetComponent<entity_Resource>().resAmount;
			game_Manager.gm.addResQueue(1,resNum);
			res.gameObject.SendMessage("turnOff");
		}
		if ( playerNum == 2 && game_Manager.p2Items != null && game_Manager.p2Items.playerWalk.PLAYER != Player_walk.P.DEATH ) {
			resNum = res.gameObject.GetComponent<entity_Resource>().resAmount;
			game_Manager.gm.addResQueue(2,resNum);
			res.gameObject.SendMessage("turnOff");
		}

	}
	
}
