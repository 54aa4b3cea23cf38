/*
 * Acts as a pickup: the first player to touch it gets 10 health or 10 armour, unless that player's
 * health is already at its maximum. The toucher is matched by object name first and by tag only
 * when the name matches neither player. A granted pickup plays the drop effect and sends
 * npc_SelfDestroy up the hierarchy. isTriggered ignores further entries for 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class npc_scarab : MonoBehaviour {
	
	public npc_sfx npcSfx;
	public ParticleSystem npcDropFx;
	
	public bool addHealth;
	
	private bool isTriggered;
	
	private void Awake () {
		isTriggered = false;
	}

	private void OnTriggerEnter (Collider scarabC) {
		if (!isTriggered) {
			isTriggered = true;
			switch (scarabC.name) {
			case "PLAYER1":
				if (game_Manager.isPLAYER1) {
					if (!game_Manager.p1Items.isHealthAtMax()) dropHealth(1);
				}
				break;
			case "PLAYER2":
				if (game_Manager.isPLAYER2) {
					if (!game_Manager.p2Items.isHealthAtMax()) dropHealth(2);
				}
				break;
			default:
				switch (scarabC.tag) {
				case "Player1":
					if (game_Manager.isPLAYER1) {
						if (!game_Manager.p1Items.isHealthAtMax()) dropHealth(1);
					}
					break;
				case "Player2":
					if (game_Manager.isPLAYER2) {
						if (!game_Manager.p2Items.isHealthAtMax()) dropHealth(2);
					}
					break;
				default:
					break;
				}
				break;
			}
			// Runs after every handled entry, even when nothing was granted, so a touch is
			// re-checked after 0.1 s.
			StartCoroutine(triggerResetWait());	
		}
		
	}

	private IEnumerator triggerResetWait () {
		yield return new WaitForSeconds (0.1f);
		isTriggered = false;
	}

	
	
	
	private void dropHealth (int player) {
		if (player == 1) {
			// Both health and armour are gated on isHealthAtMax in OnTriggerEnter, even when
			// armour is what is added.
			if (addHealth) {
				if (game_Manager.p1Items != null) {game_Manager.p1Items.addHealth(10);}
			} else {
				if (game_Manager.p1Items != null) {game_Manager.p1Items.addArmor(10);}
			}
			dropFx();
			// Uses SendMessageUpwards with its default option, so some object in the parent chain
			// must handle npc_SelfDestroy.
			SendMessageUpwards("npc_SelfDestroy");
		}
		
		if (player == 2) {
			if (addHealth) {
				if (game_Manager.p2Items != null) {game_Manager.p2Items.addHealth(10);}
			} else {
				if (game_Manager.p2Items != null) {game_Manager.p2Items.addArmor(10);}
			}
			dropFx();
			SendMessageUpwards("npc_SelfDestroy");
		}
	}
	
	private void dropFx () {
		// Unparenting means the effect is no longer moved or removed with its parent while it
		// plays.
		npcDropFx.transform.parent = null;
		npcDropFx.Play();
	}
}
