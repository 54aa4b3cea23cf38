/*
 * Drives one fired stake projectile, which is reused by deactivation rather than destroyed.
 * Setters give it an owner id, an ecto mode and a charge size, and OnEnable starts a four-second
 * timeout. The first handled collision is routed by tag to sound, damage and hit reporting.
 * selfDestruct then asks game_Manager for the owner's explosion and deactivates the object, and
 * the inColl flag limits each flight to one handled hit.
 */
using UnityEngine;
using System.Collections;

public class Player_pStake : MonoBehaviour {

	/// <summary>
	/// Latch for one handled hit per flight; it is cleared on enable and by the two pass-through
	/// paths for player hits.
	/// </summary>
	public bool inColl;
	public bool isEcto;
	public float bulletPower;
	public float distanceMod;
	public CapsuleCollider capColl;
	public GameObject ectoFx;
	public Transform chargedSize;
	private int playerId;
	private float bulletStarted;
	private Vector3 sizeCalc;

	private bool doExplo;
	void Awake()
	{
		this.inColl = false;
		this.doExplo = true;
	}
	/// <summary>
	/// Runs on every reuse; the previous flight's timeout coroutine ended when the object was
	/// deactivated, so a fresh one starts here.
	/// </summary>
	void OnEnable()
	{
		StartCoroutine (safeDestroyStake());
		this.inColl = false;
		bulletStarted = Time.time;
	}
	void OnCollisionEnter(Collision collision) 
	{
		if (!this.inColl) {
			// One plus the flight time in seconds, stored in the public field: a hit 0.5 s after
			// enabling gives 1.5.
			distanceMod = 1f + (Time.time - bulletStarted);

			switch (collision.gameObject.tag) {
			case "deadnpc":
				this.inColl = true;
				sfx.Instance.impactSfx (collision.collider.sharedMaterial.name, collision.contacts [0].point, 5f, collision.contacts [0].normal);
				break;
			case "EnemyTarget": 
				this.inColl = true;
				collision.collider.SendMessageUpwards ("npc_Damage", collision, SendMessageOptions.DontRequireReceiver);
				if (collision.collider.GetComponent<npc_Bone> () != null) {
					collision.collider.GetComponent<npc_Bone> ().npcSelf.npc_StakeDamage ();
				}
				break;
			case "pushAway":
			case "npcProjectile":
				this.inColl = true;
				break;
			case "torch":
				this.inColl = true;
				collision.collider.SendMessage ("addDamage", SendMessageOptions.DontRequireReceiver);
				break;
			case "Physics":
			case "SOLID":
				this.inColl = true;
				if (collision.collider.sharedMaterial != null)
					sfx.Instance.impactSfx (collision.collider.sharedMaterial.name, collision.contacts [0].point, 2, collision.contacts [0].normal);
                                else if (Application.isEditor)
                                    Debug.Log(collision.collider.name + " has no physicsmat!!!!!!!");
				collision.collider.SendMessageUpwards ("addDamage", collision, SendMessageOptions.DontRequireReceiver);
				break;
			case "Player1":
				this.inColl = true;
				// A booting player 1 takes no hit; the stake just explodes and deactivates.
				if (game_Manager.PLAYER1.GetComponent<Player_walk> ().isBooting) { this.selfDestruct (); return; }
				// A pStake1-tagged stake striking layer 15 is let through: inColl is cleared and
				// the method returns before selfDestruct, so the stake keeps flying and can still
				// hit something else.
				if (this.gameObject.tag == "pStake1" && collision.gameObject.layer == 15) {
					this.inColl = false;
					return;
				}
				sfx.Instance.impactSfx ("Player1", collision.contacts [0].point, 1, collision.contacts [0].normal);
				game_Manager.playerHit (this.playerId, collision.contacts [0].point);
				// Only versus modes pass the hit on to the player's item damage, with the owner id
				// and the ecto flag.
				if (MouseLookY.GAMEMODE == e.GM.VERSUS || MouseLookY.GAMEMODE == e.GM.CUSTOM_VERSUS) {
					game_Manager.p1Items.addDamage (collision, this.playerId, this.isEcto);
				}
				sfx.Instance.decalSfx (collision);
				break;
			case "Player2":
				this.inColl = true;
				// Unlike the player 1 case, this booting check applies only when the hit object is
				// on layer 29.
				if (collision.gameObject.layer == 29 && game_Manager.PLAYER2.GetComponent<Player_walk> ().isBooting) { this.selfDestruct (); return; }
				if (this.gameObject.tag == "pStake2" && collision.gameObject.layer == 29) {
					this.inColl = false;
					return;
				}
				sfx.Instance.impactSfx ("Player2", collision.contacts [0].point, 1, collision.contacts [0].normal);
				game_Manager.playerHit (this.playerId, collision.contacts [0].point);
				if (MouseLookY.GAMEMODE == e.GM.VERSUS || MouseLookY.GAMEMODE == e.GM.CUSTOM_VERSUS) {
					game_Manager.p2Items.addDamage (collision, this.playerId, this.isEcto);
				}
				sfx.Instance.decalSfx (collision);
				break;
			case "shield1":
			case "shield2":
				this.inColl = true;
				sfx.Instance.impactSfx (collision.collider.sharedMaterial.name, collision.contacts [0].point, 2, collision.contacts [0].normal);
				break;
			case "resource":
				this.inColl = true;
				break;
			case "sawblade":
				this.inColl = true;
				sfx.Instance.impactSfx (collision.collider.sharedMaterial.name, collision.contacts [0].point, 2, collision.contacts [0].normal);
				break;
			default:
				this.inColl = true;
				if(Application.isEditor)
					Debug.Log("tag was: "+collision.gameObject.tag+" objectname: " + collision.gameObject.name);
				//if Null doesn't have a physics mat!!!
				if (collision.collider.sharedMaterial == null) {
					if (Application.isEditor)
						Debug.Log (collision.gameObject.layer + " !!! " + collision.collider.tag + " has no physmat!!!");
				} 
				else {
					// This material is handled as an npc: it gets npc_Damage, and the break leaves
					// the switch before decalSfx.
					if (collision.collider.sharedMaterial.name == "npc_mummy_pmat") {
						if (Application.isEditor)
							Debug.Log ("!!!!!!!shootStake hits an npc in default: " + collision.collider.sharedMaterial.name);
						sfx.Instance.impactSfx (collision.collider.sharedMaterial.name, collision.contacts [0].point, 1, collision.contacts [0].normal);
						collision.collider.SendMessageUpwards ("npc_Damage", collision, SendMessageOptions.DontRequireReceiver);
						break;
					}
					else
						sfx.Instance.impactSfx (collision.collider.sharedMaterial.name, collision.contacts [0].point, 2, collision.contacts [0].normal);
				}
				sfx.Instance.decalSfx (collision);
				break;
			}
			// Every path that reaches this point has set inColl, so a handled hit always ends the
			// flight; the pass-through paths returned earlier.
			if (this.inColl) {
				selfDestruct();
					}
		}
	}
	IEnumerator safeDestroyStake()
	{
		yield return new WaitForSeconds(4);
		selfDestruct ();
	}
	public void setPlayerId(int sid)
	{
		this.playerId = sid;
	}
	/// <summary>
	/// Ecto stakes get twice the collider radius and show ectoFx.
	/// </summary>
	public void setEcto(bool isEct)
	{
		this.isEcto = isEct;
		ectoFx.SetActive (isEct);
		if (isEct)
			capColl.radius = 0.12f;
		else
			capColl.radius = 0.06f;
	}
	/// <summary>
	/// Size 2 becomes 3, so chargedSize scales to (3, 3, 1) with power 1.75; a size of 0 or less
	/// restores unit scale and power 1.
	/// </summary>
	public void setSize(int size)
	{
		if (size > 0) {
			size++;
			sizeCalc = Vector3.one;
			sizeCalc.x = size;
			sizeCalc.y = size;
			chargedSize.localScale = sizeCalc;
			bulletPower = 1.75f;
		}
		else
		{
			chargedSize.localScale = Vector3.one;
			bulletPower = 1f;
		}
	}
	/// <summary>
	/// Deactivating also stops the pending timeout coroutine, so a stake that has already hit does
	/// not explode again at four seconds.
	/// </summary>
	void selfDestruct()
	{
		if(doExplo)
			game_Manager.playerFireExplo (this.playerId, this.transform);
		this.gameObject.SetActive (false);
	}
}
