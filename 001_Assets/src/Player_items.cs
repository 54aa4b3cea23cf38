/*
 * Routes pickups, physics contacts and incoming hits for one player into the health and armor
 * fields on its Player_walk, keeps the HUD in step, and runs the death sequence. Unity trigger and
 * collision callbacks forward to public methods that other objects can also call. Each addDamage
 * overload picks an amount from a tag, name or formula, sets the attacker code, plays pain audio
 * and pushes the ragdoll, then hands the amount to addActualDamage. addActualDamage splits the
 * amount between armor and health, removes experience, and calls playerDead once health would
 * reach zero. The fields pDamage and attacker are shared scratch state that every damage path
 * overwrites, so playerDead receives the code set by the latest hit.
 */
using System;
using System.Collections;
using UnityEngine;

public class Player_items : MonoBehaviour
{
	private void Awake()
	{
	}

	/// <summary>
	/// Needs Camera.main to exist at start. The attacker value of -1 means no hit has set a code
	/// yet. updateHAR runs here so the HUD shows the starting values before any pickup or hit.
	/// </summary>
	private void Start()
	{
		this.pDamage = 0f;
		this.pTime = 0.5f;
		this.pPower = new Vector3(0f, 0.2f, 0.2f);
		this.attacker = -1;
		this.mainCamDef = Camera.main.transform.localPosition;
		this.updateHAR();
		this.auSrc.outputAudioMixerGroup = MouseLookY.amg_sfx;
	}

	/// <summary>
	/// Runs on every enable and resets per-life state. playerDead calls StopAllCoroutines, which
	/// can leave canColl false or isInTeleWait true if collWait or teleWait was still pending.
	/// Resetting both here clears that. prevHealth starts at 100 so the first experience loss is
	/// measured from that value.
	/// </summary>
	private void OnEnable()
	{
		this.stakePower = 0f;
		this.isHealthLow = false;
		Player_items.swordDmgDir = Vector3.zero;
		this.isInTeleWait = false;
		this.vomitDecalCounter = 0;
		this.squidGasPainCounter = 0;
		this.squidGasPainTime = Time.time;
		this.setLowHealthSign(false);
		this.setPlayerPainInvincibilityFx(false);
		this.prevHealth = 100f;
		this.canColl = true;
	}

	private void OnTriggerEnter(Collider tC)
	{
		// The same booting guard is repeated in playerOnTriggerEnter, so outside callers of the
		// public method are blocked too.
		if (this.playerWalk.isBooting)
		{
			return;
		}
		this.playerOnTriggerEnter(tC);
	}

	/// <summary>
	/// Public so another collider can pass its trigger events here. Dead players collect nothing.
	/// </summary>
	public void playerOnTriggerEnter(Collider tColl)
	{
		if (this.playerWalk.isBooting)
		{
			return;
		}
		if (this.playerWalk.PLAYER == Player_walk.P.DEATH)
		{
			return;
		}
		// Matches on the collider's object name, not its tag, so a renamed pickup object will fall
		// through every case silently.
		switch (tColl.name)
		{
		// The pickup's parent gets OnCollected with this player's PID. The count of resources in
		// the air drops by one, matching the increment made in playerdropResources.
		case "PlayerCollider":
			if (this.playerWalk.PID == 1)
			{
				tColl.transform.parent.gameObject.SendMessage("OnCollected", 1);
			}
			if (this.playerWalk.PID == 2)
			{
				tColl.transform.parent.gameObject.SendMessage("OnCollected", 2);
			}
			game_Manager.spawnResPickupFX(base.transform.position);
			game_Manager.gm.resInTheAirMod(-1);
			this.playerSound.playerSound(Player_walk.P.HITRES);
			break;
		case "res_Armor":
			// Exact equality works because addArmor clamps to exactly playerMaxArmor. A full
			// player sends resetColl, so the pickup stays in the scene instead of being consumed.
			if (this.playerWalk.playerArmor == this.playerWalk.playerMaxArmor)
			{
				tColl.SendMessage("resetColl");
			}
			else
			{
				this.playerWalk.useArmor.Play();
				this.addArmor(Profile.Instance.itemArmor);
				tColl.SendMessage("destroyObject");
			}
			break;
		case "res_Health":
			if (this.playerWalk.playerHealth == this.playerWalk.playerMaxHealth)
			{
				tColl.SendMessage("resetColl");
			}
			else
			{
				this.playerWalk.useHealth.Play();
				this.addHealth(Profile.Instance.itemHealth);
				tColl.SendMessage("destroyObject");
			}
			break;
		// Adds one resource through the game_Manager item component registered for this PID, then
		// sends turnOff to the pickup.
		case "res_Res":
			if (this.playerWalk.PID == 1)
			{
				game_Manager.p1Items.pickupRes(1);
				tColl.gameObject.SendMessage("turnOff");
			}
			if (this.playerWalk.PID == 2)
			{
				game_Manager.p2Items.pickupRes(1);
				tColl.gameObject.SendMessage("turnOff");
			}
			break;
		}
	}

	private void OnCollisionEnter(Collision pCollE)
	{
		this.player_OnCollisionEnter(pCollE);
	}

	/// <summary>
	/// Handles only contacts with a body that has a rigidbody. Player acceleration stops on those
	/// contacts only.
	/// </summary>
	public void player_OnCollisionEnter(Collision collE)
	{
		if (this.playerWalk.PLAYER == Player_walk.P.DEATH)
		{
			return;
		}
		if (collE.rigidbody)
		{
			this.handleCollision(collE);
			this.playerWalk.stopPlayerAccel();
		}
	}

	private void OnCollisionStay(Collision pCollS)
	{
		this.player_OnCollisionStay(pCollS);
	}

	/// <summary>
	/// Stops acceleration on every stay frame. handleCollision is gated by canColl, so a resting
	/// contact is processed at most once every 0.5 seconds, as timed by collWait.
	/// </summary>
	public void player_OnCollisionStay(Collision collstay)
	{
		if (this.playerWalk.PLAYER == Player_walk.P.DEATH)
		{
			return;
		}
		this.playerWalk.stopPlayerAccel();
		if (this.canColl)
		{
			this.canColl = false;
			if (collstay.rigidbody)
			{
				this.handleCollision(collstay);
			}
			base.StartCoroutine(this.collWait());
		}
	}

	private IEnumerator collWait()
	{
		yield return new WaitForSeconds(0.5f);
		this.canColl = true;
		yield break;
	}

	/// <summary>
	/// Dispatches on the tag of the other rigidbody. Each case changes the other object or the
	/// player, and unknown tags do nothing.
	/// </summary>
	private void handleCollision(Collision coll)
	{
		switch (coll.rigidbody.tag)
		{
		case "EnemyTarget":
			// Applies only when the first level code is 31. Any other level ignores EnemyTarget
			// contacts here.
			if (MouseLookY.levelCodeHolder[0] != 31)
			{
				return;
			}
			this.nBone = coll.rigidbody.gameObject.GetComponent<npc_Bone>();
			// No damage when the npc bone is missing, when its npc is vulnerable, or when the bone
			// is the head. Otherwise the player takes the fixed PMASTER damage of 33 and the npc
			// gets a melee trigger.
			if (this.nBone == null || this.nBone.npcSelf.isVULNERABLE || this.nBone.isPmasterHead)
			{
				return;
			}
			this.addDamage("PMASTER", coll.transform.position);
			this.nBone.npcSelf.npc_MeleeTrigger(1000, npc_Self.MD.BACKATTACK1);
			break;
		case "Physics":
			if (this.playerWalk.playerRB.velocity.magnitude <= 0.1f)
			{
				return;
			}
			// Averages the velocity with world up to tilt the push upward, then scales it by
			// squared speed times 100. For a velocity of (4,0,0): the average is (2,0.5,0), its
			// normal is about (0.97,0.24,0), and the magnitude is 16 × 100 = 1600. At speed 5 the
			// magnitude would be 2500, which the clamp cuts to 2000.
			this.forceHitPhys = (this.playerWalk.playerRB.velocity + Vector3.up) / 2f;
			this.forceHitPhys = this.forceHitPhys.normalized * (this.playerWalk.playerRB.velocity.sqrMagnitude * 100f);
			this.forceHitPhys = Vector3.ClampMagnitude(this.forceHitPhys, 2000f);
			coll.rigidbody.AddForceAtPosition(this.forceHitPhys, coll.contacts[0].point);
			// While ecto charge is active, the hit object and its parents also receive addDamage
			// with the Collision. The DontRequireReceiver option keeps objects without a handler
			// quiet.
			if (this.playerWalk.isECTOCHARGE)
			{
				coll.collider.SendMessageUpwards("addDamage", coll, SendMessageOptions.DontRequireReceiver);
			}
			break;
		case "deadnpc":
			if (coll.transform.parent.gameObject.GetComponent<npc_Self>() != null)
			{
				coll.transform.parent.gameObject.GetComponent<npc_Self>().npc_pushDeadRagdoll(coll);
			}
			break;
		// Same collection flow as PlayerCollider in the trigger path, except that OnCollected goes
		// to the collision's own object.
		case "resource1":
			if (this.playerWalk.PID == 1)
			{
				coll.gameObject.SendMessage("OnCollected", 1);
			}
			if (this.playerWalk.PID == 2)
			{
				coll.gameObject.SendMessage("OnCollected", 2);
			}
			game_Manager.gm.resInTheAirMod(-1);
			game_Manager.spawnResPickupFX(base.transform.position);
			this.playerSound.playerSound(Player_walk.P.HITRES);
			break;
		}
	}

	/// <summary>
	/// Gate shared by the addDamage overloads. A hit is accepted only when the player is not
	/// booting, the game is not paused, and the player is not in DEATH, PAIN or PUSHED. During a
	/// sword attack, a hit is also refused while the PLUNGE clip is the current clip.
	/// </summary>
	private bool damagePreCheck()
	{
		return !this.playerWalk.isBooting && MouseLookY.GAMESTATE != e.GS.PAUSED && this.playerWalk.PLAYER != Player_walk.P.DEATH && this.playerWalk.PLAYER != Player_walk.P.PAIN && this.playerWalk.PLAYER != Player_walk.P.PUSHED && (this.playerWalk.PLAYER != Player_walk.P.SWORDATTACK || !(this.playerWalk.playerAnim.clip == this.playerWalk.PLUNGE));
	}

	/// <summary>
	/// Fixed 10 damage with a pain sound for the scorpion and snake types. No knockback and no
	/// impact effect.
	/// </summary>
	private void addDamage(npc_State.TYPE METYPE)
	{
		if (!this.damagePreCheck())
		{
			return;
		}
		if (Application.isEditor)
		{
			Debug.Log("metype damage received");
		}
		switch (METYPE)
		{
		case npc_State.TYPE.SCORPION1:
			this.addActualDamage(10f);
			this.playClip(Player_walk.P.PAIN);
			break;
		case npc_State.TYPE.SNAKE1:
		case npc_State.TYPE.SNAKE2:
			this.addActualDamage(10f);
			this.playClip(Player_walk.P.PAIN);
			break;
		default:
			if (Application.isEditor)
			{
				Debug.Log("unknown melee type attack received: " + METYPE);
			}
			break;
		}
	}

	/// <summary>
	/// Picks damage by the hitting object's tag. The pain effect spawns at the midpoint between
	/// that object and the player. Tags that match no case leave pDamage at 0 and apply nothing.
	/// </summary>
	public void addDamage(GameObject gao)
	{
		if (!this.damagePreCheck())
		{
			return;
		}
		this.playerWalk.stopPlayerAccel();
		this.pDamage = 0f;
		switch (gao.tag)
		{
		case "WORM":
			this.attacker = 0;
			// Random.Range with floats includes both ends, so a worm hit deals 19 to 29 before
			// armor.
			this.pDamage = UnityEngine.Random.Range(19f, 29f);
			this.playClip(Player_walk.P.PAIN);
			this.playerPainFx1(new Vector3((gao.transform.position.x + this.playerWalk.transform.position.x) * 0.5f, (gao.transform.position.y + this.playerWalk.transform.position.y) * 0.5f, (gao.transform.position.z + this.playerWalk.transform.position.z) * 0.5f));
			this.playerWalk.painPush((base.transform.position - gao.transform.position).normalized);
			this.addActualDamage(this.pDamage);
			break;
		case "iceWall":
			this.attacker = 0;
			this.pDamage = UnityEngine.Random.Range(9f, 13f);
			this.playClip(Player_walk.P.PAIN);
			this.playerPainFx1(new Vector3((gao.transform.position.x + this.playerWalk.transform.position.x) * 0.5f, (gao.transform.position.y + this.playerWalk.transform.position.y) * 0.5f, (gao.transform.position.z + this.playerWalk.transform.position.z) * 0.5f));
			this.playerWalk.ragdollDamage(Vector3.up, (base.transform.position - gao.transform.position).normalized);
			this.addActualDamage(this.pDamage);
			break;
		case "SKULLBALL":
			this.attacker = 0;
			this.pDamage = UnityEngine.Random.Range(29f, 39f);
			this.playClip(Player_walk.P.PAIN);
			this.playerPainFx1(new Vector3((gao.transform.position.x + this.playerWalk.transform.position.x) * 0.5f, (gao.transform.position.y + this.playerWalk.transform.position.y) * 0.5f, (gao.transform.position.z + this.playerWalk.transform.position.z) * 0.5f));
			this.playerWalk.ragdollDamage(Vector3.up, (base.transform.position - gao.transform.position).normalized);
			this.addActualDamage(this.pDamage);
			break;
		case "GAS":
			this.squidGas = gao.GetComponent<entity_squidGas>();
			this.attacker = 0;
			// Damage fades with the age of the gas cloud: 35 minus twice the whole seconds since
			// startTime. At 3.7 s this is 35 - 3 × 2 = 29. At 17 s it is 1, which still hurts but
			// is too small for the vomit push. From 18 s on, the result is negative and nothing
			// happens.
			this.pDamage = 35f - Mathf.Floor(Time.time - this.squidGas.startTime) * 2f;
			if (this.pDamage > 2f)
			{
				this.playerWalk.vomitPush((base.transform.position - gao.transform.position).normalized);
			}
			if (this.pDamage > 0f)
			{
				this.playClip(Player_walk.P.COUGH);
				this.addActualDamage(this.pDamage);
				// squidGasPainTime is updated only on damaging gas hits. A damaging hit less than
				// 2 s after the previous one raises the counter to 1, which at once triggers a
				// vomit and resets the counter to 0. So every such follow-up hit vomits, and an
				// isolated hit does not.
				if (Time.time - this.squidGasPainTime < 2f)
				{
					this.squidGasPainCounter++;
					if (this.squidGasPainCounter == 1)
					{
						this.do_playerVomit();
						if (this.playerWalk.PID == 1)
						{
							// Places the first vomit decal at ragdoll body 10 at once.
							// vomitDecals1 adds up to four more afterwards.
							sfx.Instance.decalSfx("p1vomit", this.playerWalk.p_ragdollRigidBodies[10].transform.position);
						}
						if (this.playerWalk.PID == 2)
						{
							sfx.Instance.decalSfx("p2vomit", this.playerWalk.p_ragdollRigidBodies[10].transform.position);
						}
						this.squidGasPainCounter = 0;
					}
				}
				else
				{
					this.squidGasPainCounter = 0;
				}
				this.squidGasPainTime = Time.time;
			}
			break;
		default:
			if (Application.isEditor)
			{
				Debug.Log("player collided with " + gao.name + " " + gao.tag + " and that's not supported yet!");
			}
			break;
		}
	}

	/// <summary>
	/// Takes a named damage source and the hit position. A shielding player is block-pushed away
	/// from dpos and takes nothing, because pDamage stays 0.
	/// </summary>
	public void addDamage(string attackr, Vector3 dpos)
	{
		if (!this.damagePreCheck())
		{
			return;
		}
		this.playerWalk.stopPlayerAccel();
		this.pDamage = 0f;
		if (this.playerWalk.PLAYER == Player_walk.P.SHIELD)
		{
			this.playerWalk.do_Block_Push(dpos);
		}
		else
		{
			this.attacker = 0;
			// Damage table by source name. Every named source gets attacker code 0, except the two
			// wave bombs, which credit player 1 (10) or player 2 (20). Names not in the table
			// leave pDamage at 0, so the later block is skipped.
			switch (attackr)
			{
			case "tech4_triggerHurt":
				// 999 is large enough to empty health even through full armor. With 100 armor the
				// split in addActualDamage takes 5 + (994 - 100) = 899 from health.
				this.pDamage = 999f;
				break;
			case "PMASTER":
				this.pDamage = 33f;
				break;
			case "TRAIN":
				this.pDamage = 43f;
				break;
			case "smallDmg":
				this.pDamage = 7f;
				break;
			case "MUMMY1":
			case "MUMMY2":
				this.pDamage = UnityEngine.Random.Range(20f, 35f);
				break;
			case "MERMAD1":
			case "MERMAD2":
				this.pDamage = UnityEngine.Random.Range(35f, 50f);
				break;
			case "SCORPION1":
				this.pDamage = UnityEngine.Random.Range(51f, 72f);
				break;
			case "BISHOP1":
			case "BISHOP2":
			case "BISHOP3":
				this.pDamage = UnityEngine.Random.Range(36f, 52f);
				break;
			case "SQUID1":
				this.pDamage = UnityEngine.Random.Range(61f, 92f);
				break;
			case "SQUID2":
				this.pDamage = UnityEngine.Random.Range(71f, 99f);
				break;
			case "WIZARD1":
			case "WIZARD2":
			case "SKELETON1":
			case "SKELETON2":
			case "SKELETON3":
				this.pDamage = UnityEngine.Random.Range(51f, 72f);
				break;
			case "SNAKE1":
			case "SNAKE2":
			case "MOUTHSPAWN":
				this.pDamage = UnityEngine.Random.Range(51f, 72f);
				break;
			case "WAVE1":
				this.pDamage = game_Manager.waveBombDamage;
				this.attacker = 10;
				break;
			case "WAVE2":
				this.pDamage = game_Manager.waveBombDamage;
				this.attacker = 20;
				break;
			case "SWORD":
				if (Application.isEditor)
				{
					Debug.Log("!!!!SWORD DAMAGE FROM UNKONWN SOURCE!!!!");
				}
				this.pDamage = UnityEngine.Random.Range(51f, 72f);
				break;
			case "SQUIDBOSS":
				this.pDamage = UnityEngine.Random.Range(41f, 61f);
				break;
			case "REDHAND":
				this.pDamage = UnityEngine.Random.Range(51f, 71f);
				break;
			case "REDWAVE1":
				this.pDamage = UnityEngine.Random.Range(27f, 37f);
				break;
			case "REDWAVE2":
				this.pDamage = UnityEngine.Random.Range(37f, 41f);
				break;
			default:
				if (Application.isEditor)
				{
					Debug.Log("attackr: " + attackr);
				}
				break;
			}
		}
		if (this.pDamage > 0f)
		{
			// Runs only for a positive amount. TRAIN hits shove the player along or against their
			// own forward axis with a 50/50 choice and strength 10. All other sources knock the
			// ragdoll away from the hit point.
			switch (attackr)
			{
			case "TRAIN":
				this.playClip(Player_walk.P.PAIN);
				this.addActualDamage(this.pDamage);
				if (UnityEngine.Random.value > 0.5f)
				{
					this.playerWalk.painPush(base.transform.forward.normalized, 10f);
				}
				else
				{
					this.playerWalk.painPush((base.transform.forward * -1f).normalized, 10f);
				}
				break;
			default:
				this.playClip(Player_walk.P.PAIN);
				this.addActualDamage(this.pDamage);
				// Sets dpos to the player's height, so the knockback direction has no vertical
				// part before ragdollDamage adds its own up vector.
				dpos.y = base.transform.position.y;
				this.playerWalk.ragdollDamage(Vector3.up, (base.transform.position - dpos).normalized);
				break;
			}
		}
	}

	/// <summary>
	/// Damage from a touching collider, chosen by its tag. A shielding player is block-pushed using
	/// ragdoll body 5 as the contact point and takes nothing. Each known tag applies ragdoll
	/// knockback at once. Sound, effect and damage follow only for a positive amount.
	/// </summary>
	public void addDamage(Collider coll)
	{
		if (!this.damagePreCheck())
		{
			return;
		}
		if (this.playerWalk.PLAYER == Player_walk.P.SHIELD)
		{
			this.playerWalk.do_Block_Push(this.playerWalk.p_ragdollRigidBodies[5].position);
			return;
		}
		this.pDamage = 0f;
		switch (coll.tag)
		{
		case "REDHAND":
			this.pDamage = 9f;
			this.attacker = 0;
			this.playerWalk.ragdollDamage(Vector3.up, (base.transform.position - coll.bounds.center).normalized);
			break;
		case "redhandProj1":
			this.pDamage = 29f;
			this.attacker = 0;
			this.playerWalk.ragdollDamage(Vector3.up, (base.transform.position - coll.bounds.center).normalized);
			break;
		case "npcProjectile":
			this.pDamage = 5f;
			this.attacker = 0;
			this.playerWalk.ragdollDamage(Vector3.up, (base.transform.position - coll.bounds.center).normalized);
			break;
		case "MUMMY2":
			this.pDamage = 29f;
			this.attacker = 0;
			this.playerWalk.ragdollDamage(Vector3.up, (base.transform.position - coll.bounds.center).normalized);
			break;
		default:
			if (Application.isEditor)
			{
				Debug.Log("!!! " + coll.tag + " colliding with: " + this.playerWalk.gameObject.name + " not implemented yet!");
			}
			break;
		}
		if (this.pDamage > 0f)
		{
			this.playerPainFx1(coll.bounds.center);
			this.playClip(Player_walk.P.PAIN);
			this.addActualDamage(this.pDamage);
		}
	}

	/// <summary>
	/// Sword-style hits between the two players. The tag on the hit collider names the victim. This
	/// component ignores hits tagged for the other player, so player 1 only reacts to p1HS or
	/// Player1 and player 2 only to p2HS or Player2.
	/// </summary>
	public void addDamage(RaycastHit damColl, e.AT ATTACKTYPE, bool isEcto, bool isCharged)
	{
		if (!this.damagePreCheck())
		{
			return;
		}
		if (this.playerWalk.PLAYER == Player_walk.P.SHIELD)
		{
			this.playerWalk.do_Block_Push(damColl.point);
			return;
		}
		this.pDamage = 0f;
		switch (damColl.collider.tag)
		{
		case "p1HS":
		case "Player1":
			if (this.playerWalk.PID == 2)
			{
				return;
			}
			if (this.playerWalk.PLAYER == Player_walk.P.SHIELD)
			{
				return;
			}
			if (game_Manager.p1RB != null && game_Manager.p2RB != null)
			{
				// Base damage comes from the players' separation (see calcAttackDist), plus player
				// 2's sword level bonus. Free and lock swords scale by 0.75 and the stinger by
				// 1.65. A charge adds a flat bonus, and ecto then multiplies the total. If either
				// player rigidbody is missing, a flat 30 is used instead.
				this.pDamage = this.calcAttackDist(Vector3.Distance(game_Manager.p1RB.position, game_Manager.p2RB.position));
				this.pDamage += Profile.Instance.perk_getSwordLevelPower(2);
				switch (ATTACKTYPE)
				{
				case e.AT.P2_FREE_SWORD:
					this.pDamage *= 0.75f;
					break;
				case e.AT.P2_LOCK_SWORD:
					this.pDamage *= 0.75f;
					break;
				case e.AT.P2_STINGER:
					this.pDamage *= 1.65f;
					break;
				}
				if (isCharged)
				{
					this.pDamage += game_Manager.chargedSwordPower;
				}
				if (isEcto)
				{
					this.pDamage *= Profile.Instance.ectoPower;
				}
			}
			else
			{
				this.pDamage = 30f;
			}
			this.attacker = 20;
			if (this.playerWalk.PID != 1)
			{
				this.OnDamageDealt(this.pDamage, ATTACKTYPE);
			}
			// In versus modes the attacking player, if present, is credited through OnDamageDealt,
			// which turns the damage into experience.
			if (MouseLookY.GAMEMODE == e.GM.VERSUS || MouseLookY.GAMEMODE == e.GM.CUSTOM_VERSUS)
			{
				if (game_Manager.isPLAYER2)
				{
					game_Manager.p2Items.OnDamageDealt(this.pDamage, ATTACKTYPE);
				}
			}
			this.playerWalk.ragdollDamage(Vector3.zero, Vector3.zero);
			break;
		case "p2HS":
		case "Player2":
			if (this.playerWalk.PID == 1)
			{
				return;
			}
			if (this.playerWalk.PLAYER == Player_walk.P.SHIELD)
			{
				return;
			}
			if (game_Manager.p1RB != null && game_Manager.p2RB != null)
			{
				this.pDamage = this.calcAttackDist(Vector3.Distance(game_Manager.p1RB.position, game_Manager.p2RB.position));
				this.pDamage += Profile.Instance.perk_getSwordLevelPower(1);
				switch (ATTACKTYPE)
				{
				case e.AT.P1_FREE_SWORD:
					this.pDamage *= 0.75f;
					break;
				case e.AT.P1_LOCK_SWORD:
					this.pDamage *= 0.75f;
					break;
				case e.AT.P1_STINGER:
					this.pDamage *= 1.65f;
					break;
				}
				if (isCharged)
				{
					this.pDamage += game_Manager.chargedSwordPower;
				}
				if (isEcto)
				{
					this.pDamage *= Profile.Instance.ectoPower;
				}
			}
			else
			{
				this.pDamage = 30f;
			}
			this.attacker = 10;
			if (this.playerWalk.PID != 2)
			{
				this.OnDamageDealt(this.pDamage, ATTACKTYPE);
			}
			if (MouseLookY.GAMEMODE == e.GM.VERSUS || MouseLookY.GAMEMODE == e.GM.CUSTOM_VERSUS)
			{
				if (game_Manager.isPLAYER1)
				{
					game_Manager.p1Items.OnDamageDealt(this.pDamage, ATTACKTYPE);
				}
			}
			this.playerWalk.ragdollDamage(Vector3.zero, Vector3.zero);
			break;
		}
		// Acceleration stops even when no tag matched. Pain feedback and damage follow only for a
		// positive amount.
		this.playerWalk.stopPlayerAccel();
		if (this.pDamage > 0f)
		{
			this.playClip(Player_walk.P.PAIN);
			this.playerPainFx1(damColl.point);
			if (this.playerWalk.PID == 1)
			{
				sfx.Instance.playSfx("Player1", damColl.point);
			}
			if (this.playerWalk.PID == 2)
			{
				sfx.Instance.playSfx("Player2", damColl.point);
			}
			this.addActualDamage(this.pDamage);
		}
	}

	/// <summary>
	/// Projectile damage whose amount the caller decides. Knockback away from the projectile
	/// applies only above 2. The pain effect sits on animated bone 10, not on the contact point.
	/// </summary>
	public void addNpcProjectileRagdollDamage(Collider damColl, float pDam)
	{
		if (!this.damagePreCheck())
		{
			return;
		}
		this.pDamage = pDam;
		this.attacker = 0;
		if (this.pDamage > 2f)
		{
			this.playerWalk.ragdollDamage(Vector3.up, (base.transform.position - damColl.transform.position).normalized);
		}
		if (this.pDamage > 0f)
		{
			this.playClip(Player_walk.P.PAIN);
			this.playerPainFx1(this.playerWalk.tr_animBones[10].position);
			this.addActualDamage(this.pDamage);
		}
	}

	/// <summary>
	/// Same as addNpcProjectileRagdollDamage, except that the knockback follows the first contact's
	/// thisCollider forward axis and the effect sits at the contact point.
	/// </summary>
	public void addNpcProjectileDamage(Collision damColl, float pDam)
	{
		if (!this.damagePreCheck())
		{
			return;
		}
		this.pDamage = pDam;
		this.attacker = 0;
		if (this.pDamage > 2f)
		{
			this.playerWalk.ragdollDamage(Vector3.up, damColl.contacts[0].thisCollider.transform.forward);
		}
		if (this.pDamage > 0f)
		{
			this.playClip(Player_walk.P.PAIN);
			this.playerPainFx1(damColl.contacts[0].point);
			this.addActualDamage(this.pDamage);
		}
	}

	/// <summary>
	/// Chooses damage by the tag of the first contact's thisCollider, which is the object that hit
	/// the player. Each player's own grenades and stakes are ignored by the early returns or by the
	/// PID check on the stake formula.
	/// </summary>
	public void addDamage(Collision damColl, int pid, bool isEcto)
	{
		if (!this.damagePreCheck())
		{
			return;
		}
		this.pDamage = 0f;
		switch (damColl.contacts[0].thisCollider.tag)
		{
		case "sawblade":
			this.pDamage = game_Manager.grenadeDamage;
			this.attacker = 0;
			if (this.pDamage > 2f)
			{
				this.playerWalk.painPush(damColl.contacts[0].thisCollider.transform.forward);
			}
			break;
		case "Grenade1":
			if (this.playerWalk.PID == 1)
			{
				return;
			}
			this.pDamage = game_Manager.grenadeDamage;
			this.attacker = 10;
			// Grenade hits on a shin or thigh tear the matching shin joint out of the ragdoll, on
			// top of the damage.
			if (damColl.contacts[0].otherCollider.name == "RShin" || damColl.contacts[0].otherCollider.name == "RThigh")
			{
				this.playerWalk.ripRagdollJoint("RShin");
			}
			if (damColl.contacts[0].otherCollider.name == "LShin" || damColl.contacts[0].otherCollider.name == "LThigh")
			{
				this.playerWalk.ripRagdollJoint("LShin");
			}
			if (this.pDamage > 2f)
			{
				this.playerWalk.painPush(damColl.contacts[0].thisCollider.transform.forward);
			}
			break;
		case "Grenade2":
			if (this.playerWalk.PID == 2)
			{
				return;
			}
			this.pDamage = game_Manager.grenadeDamage;
			this.attacker = 20;
			if (damColl.contacts[0].otherCollider.name == "RShin" || damColl.contacts[0].otherCollider.name == "RThigh")
			{
				this.playerWalk.ripRagdollJoint("RShin");
			}
			if (damColl.contacts[0].otherCollider.name == "LShin" || damColl.contacts[0].otherCollider.name == "LThigh")
			{
				this.playerWalk.ripRagdollJoint("LShin");
			}
			if (this.pDamage > 2f)
			{
				this.playerWalk.painPush(damColl.contacts[0].thisCollider.transform.forward);
			}
			break;
		case "pStake1":
			if (this.playerWalk.PID == 2)
			{
				this.stakePower = damColl.contacts[0].thisCollider.GetComponent<Player_pStake>().bulletPower;
				// Stake damage grows faster than linearly with bullet power. With node damage 10
				// and power 5: 10 × 5 + 25 / 5 = 55, plus the gun level bonus, then times
				// ectoPower if the stake is ecto.
				this.pDamage = game_Manager.gm.perk_getStakeNodeDamage(1) * this.stakePower + this.stakePower * this.stakePower / 5f;
				this.pDamage += Profile.Instance.perk_getGunLevelPower(1);
				if (damColl.contacts[0].thisCollider.GetComponent<Player_pStake>().isEcto)
				{
					this.pDamage *= Profile.Instance.ectoPower;
				}
				// Below the fatality threshold the reported value becomes 6. addActualDamage
				// raises any hit on such a player to 999 anyway, so the 6 mainly changes what
				// OnDamageDealt credits to the shooter.
				if (this.playerWalk.playerHealth < game_Manager.fatality_playerHealth)
				{
					this.pDamage = 6f;
				}
			}
			this.attacker = 1;
			if (this.playerWalk.PID != 2)
			{
				this.OnDamageDealt(this.pDamage, e.AT.P1GUN);
			}
			if (MouseLookY.GAMEMODE == e.GM.VERSUS || MouseLookY.GAMEMODE == e.GM.CUSTOM_VERSUS)
			{
				if (game_Manager.isPLAYER1)
				{
					game_Manager.p1Items.OnDamageDealt(this.pDamage, e.AT.P1GUN);
				}
			}
			this.playerWalk.ragdollDamage(Vector3.up, damColl.contacts[0].thisCollider.transform.forward);
			break;
		case "pStake2":
			if (this.playerWalk.PID == 1)
			{
				this.stakePower = damColl.contacts[0].thisCollider.GetComponent<Player_pStake>().bulletPower;
				this.pDamage = game_Manager.gm.perk_getStakeNodeDamage(2) * this.stakePower + this.stakePower * this.stakePower / 5f;
				this.pDamage += Profile.Instance.perk_getGunLevelPower(2);
				if (damColl.contacts[0].thisCollider.GetComponent<Player_pStake>().isEcto)
				{
					this.pDamage *= Profile.Instance.ectoPower;
				}
				if (this.playerWalk.playerHealth < game_Manager.fatality_playerHealth)
				{
					this.pDamage = 6f;
				}
			}
			this.attacker = 2;
			if (this.playerWalk.PID != 1)
			{
				this.OnDamageDealt(this.pDamage, e.AT.P2GUN);
			}
			if (MouseLookY.GAMEMODE == e.GM.VERSUS || MouseLookY.GAMEMODE == e.GM.CUSTOM_VERSUS)
			{
				if (game_Manager.isPLAYER2)
				{
					game_Manager.p2Items.OnDamageDealt(this.pDamage, e.AT.P2GUN);
				}
			}
			this.playerWalk.ragdollDamage(Vector3.up, damColl.contacts[0].thisCollider.transform.forward);
			break;
		case "EnemyTarget":
			// Scales with the speed of the enemy body: 3.2 units/s rounds up to 4, which gives 8
			// damage. Knockback along the relative velocity applies only above 2.
			this.pDamage = Mathf.Ceil(damColl.contacts[0].thisCollider.GetComponent<Rigidbody>().velocity.magnitude) * 2f;
			this.attacker = 0;
			if (this.pDamage > 2f)
			{
				this.playerWalk.painPush(damColl.relativeVelocity);
			}
			break;
		default:
			if (Application.isEditor)
			{
				Debug.Log("player hit by: " + damColl.contacts[0].thisCollider.name + " and it is not implemented yet. colltag: " + damColl.contacts[0].thisCollider.tag);
			}
			break;
		}
		this.playerWalk.stopPlayerAccel();
		if (this.pDamage > 0f)
		{
			this.playClip(Player_walk.P.PAIN);
			this.playerPainFx1(damColl.contacts[0].point);
			this.addActualDamage(this.pDamage);
		}
	}

	/// <summary>
	/// The one place that changes health and armor from damage. Repeats the booting, pause and
	/// death guards because it is also reached from paths that skip damagePreCheck. A zero amount
	/// exits before any HUD effect.
	/// </summary>
	private void addActualDamage(float DMG)
	{
		if (this.playerWalk.isBooting)
		{
			return;
		}
		if (MouseLookY.GAMESTATE == e.GS.PAUSED)
		{
			return;
		}
		if (this.playerWalk.PLAYER == Player_walk.P.DEATH)
		{
			return;
		}
		if (DMG == 0f)
		{
			return;
		}
		if (this.playerWalk.PID == 1)
		{
			MouseLookY.Instance.p1_hudPain.Emit(2);
		}
		if (this.playerWalk.PID == 2)
		{
			MouseLookY.Instance.p2_hudPain.Emit(2);
		}
		this.prevHealth = this.playerWalk.playerHealth;
		// A player already below the fatality threshold is killed by any further hit, since the
		// amount becomes 999.
		if (this.playerWalk.playerHealth < game_Manager.fatality_playerHealth)
		{
			DMG = 999f;
		}
		// With armor, health loses the floor of the fourth root of the amount and armor absorbs
		// the rest. For 40 damage with 50 armor and 100 health: the health part is 2 and the armor
		// part 38, leaving 12 armor and 98 health. With only 20 armor the overflow of 18 also hits
		// health, leaving 0 armor and 80 health.
		if (this.playerWalk.playerArmor != 0f)
		{
			float absDamage = Mathf.Abs(DMG);
			float healthPart = Mathf.Floor(Mathf.Sqrt(Mathf.Sqrt(absDamage)));
			float armorPart = absDamage - healthPart;
			float armorLeft = this.playerWalk.playerArmor - armorPart;
			float healthLoss = healthPart + Mathf.Abs(armorLeft);
			if (armorLeft >= 0f)
			{
				if (armorPart != 0f)
				{
					this.tempArmor = this.playerWalk.playerArmor - armorPart;
					this.tempHealth = this.playerWalk.playerHealth - healthPart;
				}
				else
				{
					this.tempArmor = this.playerWalk.playerArmor - healthPart;
					this.tempHealth = this.playerWalk.playerHealth;
				}
			}
			else
			{
				this.tempArmor = 0f;
				this.tempHealth = this.playerWalk.playerHealth - healthLoss;
			}
		}
		else
		{
			this.tempArmor = 0f;
			this.tempHealth = this.playerWalk.playerHealth - DMG;
		}
		// Health and armor are written only if the player survives. Otherwise playerDead zeroes
		// them. If playerDead returns early, they keep their pre-hit values.
		if (this.tempHealth > 0f)
		{
			this.playerWalk.playerHealth = this.tempHealth;
			this.playerWalk.playerArmor = this.tempArmor;
			// Dropping under the fatality threshold arms the self-fatality state and sets
			// pFatalityCode to 1. playerDead later receives that code and uses it to drop more
			// resources.
			if (this.playerWalk.playerHealth < game_Manager.fatality_playerHealth)
			{
				this.playerWalk.enableSelfFatality(true);
				this.playerWalk.pFatalityCode = 1;
			}
			else
			{
				this.playerWalk.enableSelfFatality(false);
			}
		}
		else
		{
			this.playerDead(this.attacker, this.playerWalk.pFatalityCode);
		}
		this.negativeExp = 0;
		if (this.prevHealth > this.playerWalk.playerHealth)
		{
			// Experience loss is 15 per point of health lost, cut to an int. Falling from 100 to
			// 80 costs 300. If the player has less than that, their experience is set to 0.
			// game_Manager.updateExpFromDamage gets the full negative amount in both branches.
			this.negativeExp = (int)((this.prevHealth - this.playerWalk.playerHealth) * 15f);
			if (Profile.Instance.currentPlayerExp[this.playerWalk.PID] >= this.negativeExp)
			{
				Profile.Instance.currentPlayerExp[this.playerWalk.PID] -= this.negativeExp;
				game_Manager.updateExpFromDamage(this.playerWalk.PID, -this.negativeExp);
			}
			else
			{
				Profile.Instance.currentPlayerExp[this.playerWalk.PID] = 0;
				game_Manager.updateExpFromDamage(this.playerWalk.PID, -this.negativeExp);
			}
		}
		this.updateHAR();
	}

	/// <summary>
	/// Peaks at 70 when the players are 1.2 units apart and falls by 40 per unit of difference
	/// either way. At 0.7 or 1.7 it gives 50. At 2.2 it gives 30. At 2.95 and beyond it gives 0 or
	/// less, and the positive check in addDamage then drops the hit.
	/// </summary>
	public float calcAttackDist(float attackDist)
	{
		attackDist = Mathf.Abs(attackDist - 1.2f);
		attackDist = 70f - attackDist * 40f;
		return attackDist;
	}

	/// <summary>
	/// Skips zero amounts and players already at full health, with no sound or HUD update. Healing
	/// clamps to playerMaxHealth. A negative amount changes nothing but still refreshes the HUD.
	/// </summary>
	public void addHealth(float H)
	{
		if (H == 0f)
		{
			return;
		}
		if (this.playerWalk.playerHealth == this.playerWalk.playerMaxHealth)
		{
			return;
		}
		if (H > 0f)
		{
			this.tempH = H + this.playerWalk.playerHealth;
			if (this.tempH > this.playerWalk.playerMaxHealth)
			{
				this.playerWalk.playerHealth = this.playerWalk.playerMaxHealth;
			}
			else
			{
				this.playerWalk.playerHealth = this.tempH;
			}
			this.playerSound.playerSound(Player_walk.P.PICKHEALTH);
			if (this.playerWalk.PID == 1)
			{
				// Stop and Rewind before Play restart the HUD flash from its first frame even if
				// it is still running from the previous pickup.
				MouseLookY.p1_hudAnims[0].Stop();
				MouseLookY.p1_hudAnims[0].Rewind();
				MouseLookY.p1_hudAnims[0].Play();
				MouseLookY.Instance.p1fx_h.Emit(24);
			}
			if (this.playerWalk.PID == 2)
			{
				MouseLookY.p2_hudAnims[0].Stop();
				MouseLookY.p2_hudAnims[0].Rewind();
				MouseLookY.p2_hudAnims[0].Play();
				MouseLookY.Instance.p2fx_h.Emit(24);
			}
		}
		this.updateHAR();
	}

	/// <summary>
	/// Works like addHealth, except that there is no early exit at full armor: a pickup at max
	/// still plays its sound and HUD flash. HUD animation slot 2 belongs to armor.
	/// </summary>
	public void addArmor(float aMod)
	{
		if (aMod == 0f)
		{
			return;
		}
		if (aMod > 0f)
		{
			float newArmor = aMod + this.playerWalk.playerArmor;
			if (newArmor > this.playerWalk.playerMaxArmor)
			{
				this.playerWalk.playerArmor = this.playerWalk.playerMaxArmor;
			}
			else
			{
				this.playerWalk.playerArmor = newArmor;
			}
			this.playerSound.playerSound(Player_walk.P.PICKARMOR);
			if (this.playerWalk.PID == 1)
			{
				MouseLookY.p1_hudAnims[2].Stop();
				MouseLookY.p1_hudAnims[2].Rewind();
				MouseLookY.p1_hudAnims[2].Play();
				MouseLookY.Instance.p1fx_arm.Emit(24);
			}
			if (this.playerWalk.PID == 2)
			{
				MouseLookY.p2_hudAnims[2].Stop();
				MouseLookY.p2_hudAnims[2].Rewind();
				MouseLookY.p2_hudAnims[2].Play();
				MouseLookY.Instance.p2fx_arm.Emit(24);
			}
		}
		this.updateHAR();
	}

	/// <summary>
	/// Refreshes only the HUD numbers and ECG tint. It uses game_Manager.low_playerHealth as the
	/// fast-scroll threshold and does not switch the low-health state.
	/// </summary>
	public void updateHARtext()
	{
		// Averages health and armor as a fraction of 100. At 80 health and 40 armor this is 0.6,
		// so the ECG colour sits 60% of the way from red to cyan. Lerp clamps values above 1 to
		// cyan.
		this.anh = (this.playerWalk.playerHealth + this.playerWalk.playerArmor) * 0.5f * 0.01f;
		if (this.playerWalk.PID == 1)
		{
			MouseLookY.t_p1_health.text = ((int)Mathf.Ceil(this.playerWalk.playerHealth)).ToString();
			MouseLookY.t_p1_armor.text = ((int)Mathf.Ceil(this.playerWalk.playerArmor)).ToString();
			MouseLookY.t_p1_res.text = Profile.Instance.getXpResPoints(e.UT.Res, 1);
			MouseLookY.Instance.m_ECG[this.playerWalk.PID].material.SetColor("_Color", Color.Lerp(Color.red, Color.cyan, this.anh));
			if (this.playerWalk.playerHealth < game_Manager.low_playerHealth)
			{
				MouseLookY.Instance.m_ECG[this.playerWalk.PID].material.SetFloat("_ScrollX", 30f);
				if (this.playerWalk.playerHealth == 0f)
				{
					MouseLookY.Instance.m_ECG[this.playerWalk.PID].material.SetFloat("_ScrollX", 0f);
				}
			}
			else
			{
				MouseLookY.Instance.m_ECG[this.playerWalk.PID].material.SetFloat("_ScrollX", 10f);
			}
		}
		if (this.playerWalk.PID == 2)
		{
			MouseLookY.t_p2_health.text = ((int)Mathf.Ceil(this.playerWalk.playerHealth)).ToString();
			MouseLookY.t_p2_armor.text = ((int)Mathf.Ceil(this.playerWalk.playerArmor)).ToString();
			MouseLookY.t_p2_res.text = Profile.Instance.getXpResPoints(e.UT.Res, 2);
			MouseLookY.Instance.m_ECG[this.playerWalk.PID].material.SetColor("_Color", Color.Lerp(Color.red, Color.cyan, this.anh));
			if (this.playerWalk.playerHealth < game_Manager.low_playerHealth)
			{
				MouseLookY.Instance.m_ECG[this.playerWalk.PID].material.SetFloat("_ScrollX", 30f);
				if (this.playerWalk.playerHealth == 0f)
				{
					MouseLookY.Instance.m_ECG[this.playerWalk.PID].material.SetFloat("_ScrollX", 0f);
				}
			}
			else
			{
				MouseLookY.Instance.m_ECG[this.playerWalk.PID].material.SetFloat("_ScrollX", 10f);
			}
		}
	}

	/// <summary>
	/// Main refresh after any change to health, armor or resources. m_ECG is indexed by PID, so it
	/// needs entries at 1 and 2.
	/// </summary>
	public void updateHAR()
	{
		this.anh = (this.playerWalk.playerHealth + this.playerWalk.playerArmor) * 0.5f * 0.01f;
		if (this.playerWalk.PID == 1)
		{
			MouseLookY.t_p1_health.text = ((int)Mathf.Ceil(this.playerWalk.playerHealth)).ToString();
			MouseLookY.t_p1_armor.text = ((int)Mathf.Ceil(this.playerWalk.playerArmor)).ToString();
			MouseLookY.t_p1_res.text = Profile.Instance.getXpResPoints(e.UT.Res, 1);
			MouseLookY.Instance.m_ECG[this.playerWalk.PID].material.SetColor("_Color", Color.Lerp(Color.red, Color.cyan, this.anh));
			// The ECG scrolls at 30 under a fixed 33 health and at 10 otherwise. It stops at
			// exactly zero health, which playerDead sets.
			if (this.playerWalk.playerHealth < 33f)
			{
				MouseLookY.Instance.m_ECG[this.playerWalk.PID].material.SetFloat("_ScrollX", 30f);
				if (this.playerWalk.playerHealth == 0f)
				{
					MouseLookY.Instance.m_ECG[this.playerWalk.PID].material.SetFloat("_ScrollX", 0f);
				}
			}
			else
			{
				MouseLookY.Instance.m_ECG[this.playerWalk.PID].material.SetFloat("_ScrollX", 10f);
			}
		}
		if (this.playerWalk.PID == 2)
		{
			MouseLookY.t_p2_health.text = ((int)Mathf.Ceil(this.playerWalk.playerHealth)).ToString();
			MouseLookY.t_p2_armor.text = ((int)Mathf.Ceil(this.playerWalk.playerArmor)).ToString();
			MouseLookY.t_p2_res.text = Profile.Instance.getXpResPoints(e.UT.Res, 2);
			MouseLookY.Instance.m_ECG[this.playerWalk.PID].material.SetColor("_Color", Color.Lerp(Color.red, Color.cyan, this.anh));
			if (this.playerWalk.playerHealth < 33f)
			{
				MouseLookY.Instance.m_ECG[this.playerWalk.PID].material.SetFloat("_ScrollX", 30f);
				if (this.playerWalk.playerHealth == 0f)
				{
					MouseLookY.Instance.m_ECG[this.playerWalk.PID].material.SetFloat("_ScrollX", 0f);
				}
			}
			else
			{
				MouseLookY.Instance.m_ECG[this.playerWalk.PID].material.SetFloat("_ScrollX", 10f);
			}
		}
		// The comparison is strict, so health equal to low_playerHealth already counts as low.
		// Above it, death protection is on and the low-health effects are cleared. At or below it,
		// protection is dropped, the signs and particles are shown, and ragdoll parameter set 2 is
		// applied.
		if (this.playerWalk.playerHealth > game_Manager.low_playerHealth)
		{
			this.playerWalk.setDeathProtection(true);
			this.playerWalk.removeLowHealthtFx();
			this.setLowHealthSign(false);
			this.playerWalk.setRagdollParams(0);
			this.isHealthLow = false;
			return;
		}
		this.playerWalk.setDeathProtection(false);
		this.setLowHealthSign(true);
		this.playerWalk.setRagdollParams(2);
		this.isHealthLow = true;
	}

	private void playerPainFx1(Vector3 ppPos)
	{
		if (this.playerWalk.PID == 1)
		{
			sfx.Instance.impactSfx("Player1", ppPos, 2f, Vector3.zero);
		}
		if (this.playerWalk.PID == 2)
		{
			sfx.Instance.impactSfx("Player2", ppPos, 2f, Vector3.zero);
		}
	}

	public void setPlayerPainInvincibilityFx(bool ifx)
	{
	}

	/// <summary>
	/// Exact equality holds because addArmor and addHealth write the maximum itself when clamping.
	/// </summary>
	public bool isArmorAtMax()
	{
		if (this.playerWalk.playerArmor == this.playerWalk.playerMaxArmor)
		{
			return true;
		}
		return false;
	}

	public bool isHealthAtMax()
	{
		if (this.playerWalk.playerHealth == this.playerWalk.playerMaxHealth)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds to the profile's resource count for this PID. updateHAR runs first so the number is
	/// current when the flash plays. Clear before Emit restarts the particle burst rather than
	/// adding to one still playing.
	/// </summary>
	public void pickupRes(int resAmount)
	{
		Profile.Instance.currentPlayerResources[this.playerWalk.PID] = Profile.Instance.currentPlayerResources[this.playerWalk.PID] + resAmount;
		this.updateHAR();
		this.playerSound.playerSound(Player_walk.P.PICKRES);
		game_Manager.spawnResPickupFX(base.transform.position);
		if (this.playerWalk.PID == 1)
		{
			MouseLookY.p1_hudAnims[1].Stop();
			MouseLookY.p1_hudAnims[1].Rewind();
			MouseLookY.p1_hudAnims[1].Play();
			MouseLookY.Instance.p1fx_res.Clear();
			MouseLookY.Instance.p1fx_res.Emit(24);
		}
		if (this.playerWalk.PID == 2)
		{
			MouseLookY.p2_hudAnims[1].Stop();
			MouseLookY.p2_hudAnims[1].Rewind();
			MouseLookY.p2_hudAnims[1].Play();
			MouseLookY.Instance.p2fx_res.Clear();
			MouseLookY.Instance.p2fx_res.Emit(24);
		}
	}

	/// <summary>
	/// Ends this player's life once. It is skipped if the player is already dead or no longer
	/// registered in game_Manager. Attacker codes 1 or 10 credit player 1, 2 or 20 credit player 2,
	/// 3 means a fall, and 0 means the world.
	/// </summary>
	public void playerDead(int attaker, int fatalityCode)
	{
		if (this.playerWalk.PLAYER == Player_walk.P.DEATH)
		{
			return;
		}
		if (this.playerWalk.PID == 1 && !game_Manager.isPLAYER1)
		{
			return;
		}
		if (this.playerWalk.PID == 2 && !game_Manager.isPLAYER2)
		{
			return;
		}
		if (this.playerWalk.PID == 1)
		{
			if (attaker == 2 || attaker == 20)
			{
				AchievementHandler.Instance.IncreaseAchievementProgress(4, 1);
			}
		}
		if (this.playerWalk.PID == 2)
		{
			if (attaker == 1 || attaker == 10)
			{
				AchievementHandler.Instance.IncreaseAchievementProgress(4, 1);
			}
		}
		if (MouseLookY.GAMEMODE == e.GM.DUO || MouseLookY.GAMEMODE == e.GM.SOLO || MouseLookY.GAMEMODE == e.GM.VERSUS)
		{
			// Raises achievement 7 on a non-fall death in stage 1 while level index 2 is still
			// locked, in duo, solo or versus mode only.
			if (MouseLookY.Instance.currentStage == 1 && !Profile.Instance.isLevelUnlocked[2] && attaker != 3)
			{
				AchievementHandler.Instance.IncreaseAchievementProgress(7, 1);
			}
		}
		this.setPlayerPainInvincibilityFx(false);
		MouseLookY.Instance.playerDeathCounter[this.playerWalk.PID]++;
		if (this.playerWalk.PLAYER != Player_walk.P.DEATH)
		{
			// StopAllCoroutines must come before playerdropResources. That method starts
			// wait2DestroyPlayer, which would be cancelled if the order were swapped.
			base.StopAllCoroutines();
			this.playerWalk.OnPlayerDeath(attaker, fatalityCode);
			this.playerWalk.playerHealth = 0f;
			this.playerWalk.playerArmor = 0f;
			this.playerWalk.pDoomedSelf[this.playerWalk.PID].SetActive(false);
			// Falls use scream 4 (water or free-fall clip) and release any npc lock. The other
			// player is told about the death if present.
			if (attaker == 3)
			{
				AchievementHandler.Instance.IncreaseAchievementProgress(6, 1);
				this.playDeathScream(4);
				this.playerWalk.removeNpcLock();
				if (this.playerWalk.PID == 1 && game_Manager.isPLAYER2)
				{
					game_Manager.p2Items.playerWalk.otherPlayerDead(1);
				}
				if (this.playerWalk.PID == 2 && game_Manager.isPLAYER1)
				{
					game_Manager.p1Items.playerWalk.otherPlayerDead(2);
				}
			}
			else
			{
				if (this.playerWalk.PID == 2)
				{
					if (attaker == 1 || attaker == 10)
					{
						if (game_Manager.isPLAYER1)
						{
							game_Manager.p1Items.playerWalk.otherPlayerDead(2);
						}
					}
				}
				if (this.playerWalk.PID == 1)
				{
					if (attaker == 2 || attaker == 20)
					{
						if (game_Manager.isPLAYER2)
						{
							game_Manager.p2Items.playerWalk.otherPlayerDead(1);
						}
					}
				}
				// World kills also notify the other player. The random index is 0, 1 or 2, because
				// the integer Random.Range excludes its upper bound.
				if (attaker == 0)
				{
					if (this.playerWalk.PID == 2)
					{
						game_Manager.p1Items.playerWalk.otherPlayerDead(2);
					}
					if (this.playerWalk.PID == 1)
					{
						game_Manager.p2Items.playerWalk.otherPlayerDead(1);
					}
				}
				this.playDeathScream(UnityEngine.Random.Range(0, 3));
			}
			this.updateHAR();
			this.playerWalk.playerRB.velocity = Vector3.zero;
			this.playerWalk.pSuitLines[14].gameObject.SetActive(false);
			// A death after the self-fatality state was armed shows HUD text 3 on the other
			// player's HUD and drops 6 resources instead of 3.
			if (fatalityCode == 1)
			{
				MouseLookY.Instance.hudTexts[this.playerWalk.otherPID].showHudText(3);
				this.playerdropResources(6, attaker);
				return;
			}
			this.playerdropResources(3, attaker);
		}
	}

	/// <summary>
	/// Sets the clip and stores its length in playerDeathSoundWait, which wait2DestroyPlayer waits
	/// on. Values other than 0, 1, 2 and 4 keep the previous clip and wait time. The pitch is
	/// randomised on every call.
	/// </summary>
	private void playDeathScream(int rnd)
	{
		switch (rnd)
		{
		case 0:
			if (this.playerWalk.PID == 1)
			{
				this.auSrc.clip = this.clip_p1_death1;
				this.playerDeathSoundWait = this.clip_p1_death1.length;
			}
			if (this.playerWalk.PID == 2)
			{
				this.auSrc.clip = this.clip_p2_death1;
				this.playerDeathSoundWait = this.clip_p2_death1.length;
			}
			break;
		case 1:
			if (this.playerWalk.PID == 1)
			{
				this.auSrc.clip = this.clip_p1_death2;
				this.playerDeathSoundWait = this.clip_p1_death2.length;
			}
			if (this.playerWalk.PID == 2)
			{
				this.auSrc.clip = this.clip_p2_death2;
				this.playerDeathSoundWait = this.clip_p2_death2.length;
			}
			break;
		case 2:
			if (this.playerWalk.PID == 1)
			{
				this.auSrc.clip = this.clip_p1_death3;
				this.playerDeathSoundWait = this.clip_p1_death3.length;
			}
			if (this.playerWalk.PID == 2)
			{
				this.auSrc.clip = this.clip_p2_death3;
				this.playerDeathSoundWait = this.clip_p2_death3.length;
			}
			break;
		case 4:
			if (game_Manager.isWaterLevel)
			{
				this.auSrc.clip = this.clip_WaterD;
				this.playerDeathSoundWait = this.clip_WaterD.length;
			}
			else
			{
				this.auSrc.clip = this.clip_FreeFall;
				this.playerDeathSoundWait = this.clip_FreeFall.length;
			}
			break;
		}
		this.auSrc.pitch = UnityEngine.Random.Range(0.75f, 1.1f);
		this.auSrc.Play();
	}

	/// <summary>
	/// Waits for the death scream to finish, then clears this player's registration flag. From then
	/// on, playerDead returns early for this PID. It also stops vibration and hands the death and
	/// attacker code to game_Manager.
	/// </summary>
	private IEnumerator wait2DestroyPlayer(int att)
	{
		yield return new WaitForSeconds(this.playerDeathSoundWait);
		if (this.playerWalk.PID == 1)
		{
			game_Manager.isPLAYER1 = false;
		}
		if (this.playerWalk.PID == 2)
		{
			game_Manager.isPLAYER2 = false;
		}
		this.playerWalk.StopVibrate();
		game_Manager.onPlayerDeath(this.playerWalk.PID, att);
		yield break;
	}

	/// <summary>
	/// Hides the ragdoll three seconds after it starts, through shragdoll.
	/// </summary>
	private IEnumerator safeHidePlayerRagdoll()
	{
		yield return new WaitForSeconds(3f);
		this.shragdoll();
		yield break;
	}

	public void shragdoll()
	{
		this.playerWalk.enablePlayerRagdoll(false);
		this.playerWalk.hidePlayerRagdoll();
	}

	/// <summary>
	/// Freezes ragdoll body 0 by making it kinematic.
	/// </summary>
	public void stopBone()
	{
		this.setRbKine(this.playerWalk.p_ragdollRigidBodies[0]);
	}

	public void setRbKine(Rigidbody rb)
	{
		rb.isKinematic = true;
	}

	/// <summary>
	/// Drops resources only in versus modes, and only when the other player is present and not
	/// dead. The break statements leave only the switch, so the HUD refresh and the destroy
	/// coroutine still run in every case.
	/// </summary>
	private void playerdropResources(int restodrop, int attakr)
	{
		switch (MouseLookY.GAMEMODE)
		{
		case e.GM.CUSTOM_VERSUS:
		case e.GM.VERSUS:
			if (this.playerWalk.PID == 1)
			{
				if (!game_Manager.isPLAYER2)
				{
					break;
				}
				if (game_Manager.isPLAYER2 && game_Manager.p2Items.playerWalk.PLAYER == Player_walk.P.DEATH)
				{
					break;
				}
			}
			if (this.playerWalk.PID == 2)
			{
				if (!game_Manager.isPLAYER1)
				{
					break;
				}
				if (game_Manager.isPLAYER1 && game_Manager.p1Items.playerWalk.PLAYER == Player_walk.P.DEATH)
				{
					break;
				}
			}
			this.dr = 0;
			while (this.dr < restodrop)
			{
				// Each drop raises the in-air count by one. Collecting it through the
				// PlayerCollider or resource1 paths lowers the count again.
				game_Manager.gm.resInTheAirMod(1);
				if (UnityEngine.Random.value > 0.5f)
				{
					if (this.playerWalk.PID == 1)
					{
						// Spawns within 0.4 units of the gun position and passes the other
						// player's PID (2 here, 1 for player 2).
						game_Manager.spawnRes(this.playerWalk.gunPos.position - UnityEngine.Random.onUnitSphere * 0.4f, 1, 2, true);
					}
					if (this.playerWalk.PID == 2)
					{
						game_Manager.spawnRes(this.playerWalk.gunPos.position - UnityEngine.Random.onUnitSphere * 0.4f, 1, 1, true);
					}
				}
				else
				{
					if (this.playerWalk.PID == 1)
					{
						game_Manager.spawnRes(this.playerWalk.gunPos.position + UnityEngine.Random.onUnitSphere * 0.4f, 1, 2, true);
					}
					if (this.playerWalk.PID == 2)
					{
						game_Manager.spawnRes(this.playerWalk.gunPos.position + UnityEngine.Random.onUnitSphere * 0.4f, 1, 1, true);
					}
				}
				this.dr++;
			}
			break;
		}
		this.updateHAR();
		base.StartCoroutine(this.wait2DestroyPlayer(attakr));
	}

	/// <summary>
	/// Kills at once with attacker code 3 and no fatality code. It skips damagePreCheck, so neither
	/// pause nor the PAIN state blocks it.
	/// </summary>
	public void fallingDamage()
	{
		if (this.playerWalk.PLAYER == Player_walk.P.DEATH)
		{
			return;
		}
		if (this.playerWalk.isBooting)
		{
			return;
		}
		MouseLookY.Instance.pFallWarnings[this.playerWalk.PID].gameObject.SetActive(false);
		this.playerDead(3, 0);
	}

	/// <summary>
	/// Mirrors the player across x = 0 and pulls them 10% inward: x = 10 becomes -9. Re-entry is
	/// ignored while isInTeleWait is set.
	/// </summary>
	public void teleportMirror()
	{
		if (!this.isInTeleWait)
		{
			switch (this.playerWalk.PLAYER)
			{
			case Player_walk.P.DEATH:
				return;
			// In these states the ragdoll bodies are moved onto the animated bones by index. This
			// needs tr_animBones to be at least as long as p_ragdollRigidBodies. These states do
			// not set isInTeleWait.
			case Player_walk.P.SHIELD:
			case Player_walk.P.BLENDBACK:
			case Player_walk.P.PAIN:
				if (this.playerWalk.PID == 1)
				{
					this.teleMirrorPos = game_Manager.PLAYER1.transform.position;
					this.teleMirrorPos.x = this.teleMirrorPos.x * -0.9f;
					game_Manager.PLAYER1.transform.position = this.teleMirrorPos;
					this.lri = 0;
					while (this.lri < this.playerWalk.p_ragdollRigidBodies.Length)
					{
						this.playerWalk.p_ragdollRigidBodies[this.lri].MovePosition(this.playerWalk.tr_animBones[this.lri].position);
						this.playerWalk.p_ragdollRigidBodies[this.lri].MoveRotation(this.playerWalk.tr_animBones[this.lri].rotation);
						this.lri++;
					}
				}
				if (this.playerWalk.PID == 2)
				{
					this.teleMirrorPos = game_Manager.PLAYER2.transform.position;
					this.teleMirrorPos.x = this.teleMirrorPos.x * -0.9f;
					game_Manager.PLAYER2.transform.position = this.teleMirrorPos;
					this.lri = 0;
					while (this.lri < this.playerWalk.p_ragdollRigidBodies.Length)
					{
						this.playerWalk.p_ragdollRigidBodies[this.lri].MovePosition(this.playerWalk.tr_animBones[this.lri].position);
						this.playerWalk.p_ragdollRigidBodies[this.lri].MoveRotation(this.playerWalk.tr_animBones[this.lri].rotation);
						this.lri++;
					}
				}
				return;
			}
			// In all remaining states, a second mirror within 0.1 s is blocked, so overlapping
			// triggers cannot bounce the player straight back.
			this.isInTeleWait = true;
			if (this.playerWalk.PID == 1)
			{
				this.teleMirrorPos = game_Manager.PLAYER1.transform.position;
				this.teleMirrorPos.x = this.teleMirrorPos.x * -0.9f;
				game_Manager.PLAYER1.transform.position = this.teleMirrorPos;
			}
			if (this.playerWalk.PID == 2)
			{
				this.teleMirrorPos = game_Manager.PLAYER2.transform.position;
				this.teleMirrorPos.x = this.teleMirrorPos.x * -0.9f;
				game_Manager.PLAYER2.transform.position = this.teleMirrorPos;
			}
			base.StartCoroutine(this.teleWait());
		}
	}

	private IEnumerator teleWait()
	{
		yield return new WaitForSeconds(0.1f);
		this.isInTeleWait = false;
		yield break;
	}

	public void respawn()
	{
		this.updateHAR();
	}

	/// <summary>
	/// Handles only PAIN and COUGH. auSrc also carries the death screams, and each call stops
	/// whatever is playing. vomitDecals1 checks the cough clip, so a pain clip cuts the vomit
	/// sequence short.
	/// </summary>
	public void playClip(Player_walk.P PS)
	{
		if (PS == Player_walk.P.PAIN)
		{
			this.auSrc.Stop();
			if (this.playerWalk.PID == 1)
			{
				if (UnityEngine.Random.value > 0.5f)
				{
					this.auSrc.clip = this.clip_p1_Pain1;
				}
				else
				{
					this.auSrc.clip = this.clip_p1_Pain2;
				}
			}
			if (this.playerWalk.PID == 2)
			{
				if (UnityEngine.Random.value > 0.5f)
				{
					this.auSrc.clip = this.clip_p2_Pain1;
				}
				else
				{
					this.auSrc.clip = this.clip_p2_Pain2;
				}
			}
			this.auSrc.pitch = UnityEngine.Random.Range(0.8f, 1.1f);
			this.auSrc.Play();
		}
		if (PS == Player_walk.P.COUGH)
		{
			this.auSrc.Stop();
			if (UnityEngine.Random.value > 0.5f)
			{
				this.auSrc.clip = this.clip_Cough1;
			}
			else
			{
				this.auSrc.clip = this.clip_Cough2;
			}
			this.auSrc.pitch = UnityEngine.Random.Range(0.8f, 1f);
			this.auSrc.Play();
		}
	}

	/// <summary>
	/// Counts achievement 15 only in the campaign. Restarts particle system 5 from empty and begins
	/// the decal loop.
	/// </summary>
	public void do_playerVomit()
	{
		if (MouseLookY.Instance.isCampaign())
		{
			AchievementHandler.Instance.IncreaseAchievementProgress(15, 1);
		}
		this.vomitDecalCounter = 0;
		this.playerWalk.p_MuzzleFlash[5].gameObject.SetActive(true);
		this.playerWalk.p_MuzzleFlash[5].Clear();
		this.playerWalk.p_MuzzleFlash[5].Play();
		base.StartCoroutine(this.vomitDecals1());
	}

	/// <summary>
	/// Every 0.2 s, while a cough clip is still playing, leaves one decal and reschedules itself,
	/// up to four times. With a 1 s cough, decals land at 0.2, 0.4, 0.6 and 0.8 s, and the check at
	/// 1.0 s stops the effect.
	/// </summary>
	private IEnumerator vomitDecals1()
	{
		yield return new WaitForSeconds(0.2f);
		if (this.auSrc.clip == this.clip_Cough1 || this.auSrc.clip == this.clip_Cough2)
		{
			if (this.auSrc.isPlaying)
			{
				if (this.vomitDecalCounter < 4)
				{
					this.vomitDecalCounter++;
					if (this.playerWalk.PID == 1)
					{
						sfx.Instance.decalSfx("p1vomit", this.playerWalk.p_ragdollRigidBodies[10].transform.position);
					}
					if (this.playerWalk.PID == 2)
					{
						sfx.Instance.decalSfx("p2vomit", this.playerWalk.p_ragdollRigidBodies[10].transform.position);
					}
					base.StartCoroutine(this.vomitDecals1());
				}
				else
				{
					this.stopPlayerVomit();
				}
			}
			else
			{
				this.stopPlayerVomit();
			}
		}
		else
		{
			this.stopPlayerVomit();
		}
		yield break;
	}

	private void stopPlayerVomit()
	{
		this.playerWalk.p_MuzzleFlash[5].Stop();
		this.playerWalk.p_MuzzleFlash[5].Clear();
		this.playerWalk.p_MuzzleFlash[5].gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows or hides every low-health sign and starts or stops the low-health particles to match.
	/// </summary>
	private void setLowHealthSign(bool slh)
	{
		this.ls = 0;
		while (this.ls < this.lowHealthSigns.Length)
		{
			this.lowHealthSigns[this.ls].SetActive(slh);
			this.ls++;
		}
		if (slh)
		{
			this.playerWalk.lowHealthPfx.Play();
		}
		else
		{
			this.playerWalk.lowHealthPfx.Stop();
		}
	}

	/// <summary>
	/// Credits this player for damage dealt: the damage is rounded up and multiplied by 10, so 37.2
	/// earns 380 experience. Dead players earn nothing.
	/// </summary>
	public void OnDamageDealt(float damage, e.AT attackType)
	{
		if (this.playerWalk.PLAYER == Player_walk.P.DEATH)
		{
			return;
		}
		this.playerWalk.OnHit(damage);
		this.dmgCalc = (int)Mathf.Ceil(damage);
		this.dmgCalc *= 10;
		Profile.Instance.currentPlayerExp[this.playerWalk.PID] += this.dmgCalc;
		game_Manager.updateExpFromDamage(this.playerWalk.PID, this.dmgCalc);
	}

	public Transform _transform;

	[HideInInspector]
	public TextMesh ammoStakeText;

	public Transform npcEyeTarget;

	public Player_sound playerSound;

	public GameObject playerGun;

	public Player_walk playerWalk;

	public Player_ripJoint[] playerRipJoints;

	public GameObject[] lowHealthSigns;

	public AudioSource auSrc;

	public AudioClip clip_WaterD;

	public AudioClip clip_p1_Pain1;

	public AudioClip clip_p1_Pain2;

	public AudioClip clip_p2_Pain1;

	public AudioClip clip_p2_Pain2;

	public AudioClip clip_FreeFall;

	public AudioClip clip_Cough1;

	public AudioClip clip_Cough2;

	public AudioClip clip_p1_death1;

	public AudioClip clip_p1_death2;

	public AudioClip clip_p1_death3;

	public AudioClip clip_p2_death1;

	public AudioClip clip_p2_death2;

	public AudioClip clip_p2_death3;

	private float pDamage;

	private float tempHealth;

	private float tempH;

	private float tempArmor;

	private Vector3 mainCamDef;

	private Vector3 pPower;

	private float pTime;

	private Vector3 forceHitPhys;

	private int i;

	private int lri;

	private int ls;

	/// <summary>
	/// Code of the latest damage source, read by playerDead: 0 for the world, 1 or 10 for player 1,
	/// 2 or 20 for player 2, and 3 for a fall.
	/// </summary>
	private int attacker;

	private entity_squidGas squidGas;

	private npc_Bone nBone;

	/// <summary>
	/// Length of the chosen death clip, which sets the delay before game_Manager is told of the
	/// death.
	/// </summary>
	private float playerDeathSoundWait;

	private Vector3 hSplashOffset = Vector3.zero;

	private Vector3 resSpawnPoint;

	private Color tempColor = Color.black;

	private Vector3 deathFxPos;

	private Vector3 teleMirrorPos;

	private Vector3 pp;

	private GameObject p_PainFxIns;

	private GameObject p_DeathFxIns;

	private bool isInTeleWait;

	private float anh;

	/// <summary>
	/// Gate for collision-stay handling. It is cleared when a stay contact is processed and set
	/// again by collWait after 0.5 s.
	/// </summary>
	private bool canColl = true;

	/// <summary>
	/// Time of the last damaging gas hit. A new gas hit within 2 s of it triggers a vomit.
	/// </summary>
	private float squidGasPainTime;

	private float stakePower;

	public static Vector3 swordDmgDir;

	/// <summary>
	/// Health before the current hit, used to measure the experience penalty.
	/// </summary>
	private float prevHealth;

	private int squidGasPainCounter;

	/// <summary>
	/// Number of decals placed by the current vomitDecals1 chain. do_playerVomit resets it.
	/// </summary>
	private int vomitDecalCounter;

	private int ri;

	private int dmgCalc;

	private int dr;

	private int negativeExp;

	/// <summary>
	/// Mirrors the low-health branch chosen by updateHAR.
	/// </summary>
	public bool isHealthLow;
}
