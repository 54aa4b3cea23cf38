using UnityEngine;
using System.Collections.Generic;

// The wave bomb ("Player/waveBomb"): a wave grows from where game_Manager.playerDropWaveBomb puts it and hits every
// monster once (npc_WaveDamage) and, in versus, the other player (Player_items.addDamage with the "WAVE1"/"WAVE2" tag).
public class Player_waveBomb : MonoBehaviour
{
	const float WAVE_RADIUS = 4f;
	const float WAVE_TIME = 0.5f;
	const float LIFE_TIME = 1.2f;

	private int owner;
	private float startTime;
	private List<MonoBehaviour> hits = new List<MonoBehaviour>();

	void OnEnable()
	{
		startTime = Time.time;
		// Cleared on each enable so a reactivated bomb can hit the same targets again. Within one
		// activation each monster or player is hit once, even though the sphere finds them every
		// step.
		hits.Clear();
	}

	public void setOwner(int pid)
	{
		owner = pid;
		gameObject.tag = "WAVE" + pid;
	}

	void FixedUpdate()
	{
		float t = Time.time - startTime;
		if (t > LIFE_TIME) {
			gameObject.SetActive(false);
			return;
		}
		if (t > WAVE_TIME) { return; }
		// The radius grows linearly from 0 to WAVE_RADIUS over WAVE_TIME, so t = 0.25 gives 2
		// units. Between WAVE_TIME and LIFE_TIME the bomb stays active but hits nothing.
		foreach (Collider c in Physics.OverlapSphere(transform.position, WAVE_RADIUS * t / WAVE_TIME)) {
			waveHit(c);
		}
	}

	void waveHit(Collider c)
	{
		if (c.tag == "EnemyTarget") {
			npc_Self n = c.GetComponentInParent<npc_Self>();
			if (n != null && c.GetComponent<Rigidbody>() != null && !hits.Contains(n)) {
				hits.Add(n);
				n.npc_WaveDamage(c.transform.position, transform.position, owner, c);
			}
		} else if (Player_walk.isVersus() && (c.tag == "Player1" || c.tag == "Player2") && c.tag != "Player" + owner) {
			Player_items victim = c.tag == "Player1" ? game_Manager.p1Items : game_Manager.p2Items;
			if (!hits.Contains(victim)) {
				hits.Add(victim);
				victim.addDamage(gameObject.tag, transform.position);
			}
		}
	}
}
