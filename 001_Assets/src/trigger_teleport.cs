/*
 * Moves Player1 or Player2 to teleportTargetPos when its tagged collider enters; other tags are
 * ignored.
 */
using UnityEngine;

public class trigger_teleport : MonoBehaviour {
	public Transform teleportTargetPos;

	void OnTriggerEnter (Collider coll) {
		switch (coll.tag) {
		case "Player1":
			game_Manager.PLAYER1.transform.position = teleportTargetPos.position;
			break;
		case "Player2":
			game_Manager.PLAYER2.transform.position = teleportTargetPos.position;
			break;
		default:
			break;
		}
	}

}
