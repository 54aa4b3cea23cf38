/*
 * Build makes one root and hangs every part on it in a fixed order: the physics body and its four
 * player components, the child nodes the Bind calls create and place, the sword and shield,
 * trails, sounds, target lock and health bar, and finally the skeleton and the ragdoll. The three
 * static arrays are read in parallel by index, so a bone's name, position and joint parent must
 * stay in the same slot. The ragdoll loop depends on each bone's parent being built earlier, and a
 * last pass points every ragdoll bone at the hips.
 */
using UnityEngine;
using static PrefabKit;

// The player prefab that game_Manager instantiates twice as PLAYER1/PLAYER2 (its mPlayerPrefab): the jet-pack suit's
// body, its items, sounds and lock-on, the sword and its trigger, the shield (on while SWORD is held), the 16 surround
// points and the ragdoll whose bones follow the animation skeleton. setPID turns layer 15 / tag Player1 into 29 / Player2
// for the second player.
public static class PrefabPlayer
{
	// ragdoll bones: name, position, the bone its joint holds to; [0] hips, [5] chest (block push), [10] head
	static readonly string[] bones = { "Hips", "LThigh", "LShin", "RThigh", "RShin", "Chest", "LArm", "LForearm", "RArm", "RForearm", "Head" };
	/// <summary>
	/// Each position serves twice, for the skeleton bone and for its ragdoll twin, so the two sets
	/// of bones start at the same place.
	/// </summary>
	static readonly Vector3[] bonePos = {
		new Vector3(0f, 1f, 0f), new Vector3(-0.15f, 0.75f, 0f), new Vector3(-0.15f, 0.35f, 0f), new Vector3(0.15f, 0.75f, 0f),
		new Vector3(0.15f, 0.35f, 0f), new Vector3(0f, 1.35f, 0f), new Vector3(-0.3f, 1.35f, 0f), new Vector3(-0.45f, 1.1f, 0f),
		new Vector3(0.3f, 1.35f, 0f), new Vector3(0.45f, 1.1f, 0f), new Vector3(0f, 1.7f, 0f)
	};
	/// <summary>
	/// These are indices into bones of the rigidbody each joint connects to, and -1 marks the hips,
	/// which get no joint. Every parent index is lower than its child's, so the parent's rigidbody
	/// is already stored when the child's joint is made. For example LShin (2) holds to LThigh (1),
	/// which holds to Hips (0), and Head (10) holds to Chest (5).
	/// </summary>
	static readonly int[] boneParent = { -1, 0, 1, 0, 3, 0, 5, 6, 5, 8, 5 };

	public static GameObject Build()
	{
		GameObject p = Node("PLAYER", null, 0f, 0f, 0f, "Player1", 15);
		Rigidbody rb = Body(p, false, false);
		// Frozen rotation keeps collisions from tipping the upright capsule over.
		rb.constraints = RigidbodyConstraints.FreezeRotation;
		CapsuleCollider cap = Add<CapsuleCollider>(p);
		// With a centre at 0.9 and a height of 1.5, the capsule spans y 0.15 to 1.65.
		cap.center = new Vector3(0f, 0.9f, 0f);
		cap.radius = 0.35f;
		cap.height = 1.5f;
		Player_walk w = Add<Player_walk>(p);
		Player_items items = Add<Player_items>(p);
		Player_sound snd = Add<Player_sound>(p);
		Player_targetLock tl = Add<Player_targetLock>(p);

		Bind(w, "tpts[16] P_ROOT_H gunPos gunFirePos shellPos farPos[5] ammoText dir2ELT lowHealthPfx useHealth useArmor p_MuzzleFlash[6] pDoomedSelf[3] pSuitLines[15] pFlare playerMats[15]");
		for (int i = 0; i < 16; i++) {
			// The step is π/8, which is 22.5°, so 16 points close a full circle of radius 1.8. At
			// i 0 the point is (0, 0, 1.8), straight ahead, at i 4 it is (1.8, 0, 0) to the right,
			// and at i 8 it is behind.
			float a = i * Mathf.PI / 8f;
			w.tpts[i].transform.localPosition = new Vector3(Mathf.Sin(a), 0f, Mathf.Cos(a)) * 1.8f;
		}
		w.P_ROOT_H.localPosition = new Vector3(0f, 1f, 0f);
		w.gunPos.localPosition = new Vector3(0.3f, 1.2f, 0.4f);
		w.gunFirePos.localPosition = new Vector3(0.3f, 1.2f, 0.8f);
		w.shellPos.localPosition = new Vector3(0.3f, 1.3f, 0.3f);
		for (int i = 0; i < 5; i++) {
			// With integer division (i+1)/2, i values 0 to 4 give x offsets 0, -3, 3, -6 and 6, a
			// fan of aim points 20 units ahead.
			w.farPos[i].localPosition = new Vector3((i == 0 ? 0 : (i % 2 == 1 ? -1 : 1) * ((i + 1) / 2)) * 3f, 1.2f, 20f);
		}
		w.playerAnim = Add<Animation>(p);
		w.playerAnim.playAutomatically = false;
		w.SWING = Anim(w.playerAnim, "SWING", 0.4f);
		w.PLUNGE = Anim(w.playerAnim, "PLUNGE", 0.6f);

		GameObject swordRoot = Node("sword", p.transform, 0f, 1f, 0.9f);
		Player_sword sword = Add<Player_sword>(swordRoot);
		Bind(sword, "swordSound swordChargeSound chargePfx ac_swipe1 ac_swipe2 ac_swipe3 ac_plunge ac_sting ac_chargeSwipe ac_charge_on ac_scissor");
		w.playerSword = sword;
		GameObject blade = Node("swordTrigger", swordRoot.transform);
		Body(blade, true, false);
		Player_swordTrigger st = Add<Player_swordTrigger>(blade);
		st.c_Coll = Box(blade, 0.2f, 0.2f, 1.4f);
		st.c_Coll.sharedMaterial = new PhysicMaterial("pSword_pmat");
		st.playerWalk = w;
		w.swordTrigger = st;
		// The blade trigger is made inactive here, and an inactive object's collider touches
		// nothing.
		blade.SetActive(false);
		GameObject shield = Node("shield", p.transform, 0f, 0.95f, 0.55f, "shield1");
		Body(shield, true, false);
		Box(shield, 1.2f, 1.8f, 0.1f).sharedMaterial = new PhysicMaterial("metal");
		w.playerShield = shield;

		GameObject trails = Node("trails", p.transform);
		Player_trails tr = Add<Player_trails>(trails);
		tr.pTrails = new Player_trails.trls[5];
		for (int i = 0; i < 5; i++) {
			tr.pTrails[i] = new Player_trails.trls { trails = new Renderer[4] };
			// The names join both digits with no separator, so i 1, k 2 gives "trail12". They stay
			// unique only while both counts are below 10.
			for (int k = 0; k < 4; k++) { tr.pTrails[i].trails[k] = Add<TrailRenderer>(Node("trail" + i + k, trails.transform)); }
		}
		w.playerTrails = tr;

		Bind(snd, "pStepSound pSound pWeaponSound pJetpackSound ectoSound pJetpackStart pJetpackStop pChargedSound");
		Bind(snd, "clip_Jump clip_JumpFirst clip_JumpAir clip_DeathProtect clip_PickHealth clip_PickArmor clip_HandGrab clip_PickWeapon clip_HandPush clip_chargeInc clip_swordCharge clip_HitResource clip_ChargedFireStake clip_FireStake clip_PickResource clip_CanGrabBall clip_Shield suitMsgSound suitMsgTyping clip_swordBlock clip_tlock_Miss clip_tlock_Lock clip_tlock_Unlock clip_AmmoOut clip_StakeReload clip_StakeReloadEnd clip_SG_Shot clip_SG_Out clip_JumpWarning clip_fatality clip_coolDownSmoke clip_becomeGrounded clip_becomeGrounded2 clip_ectoStart");
		snd.playerWalk = w;
		// The mixer group is read when the prefab is built, not when it is instantiated.
		snd.ectoSound.outputAudioMixerGroup = MouseLookY.amg_sfx;

		Bind(tl, "lockGfxRoot");
		tl.lockGfx = Node("lockGfx", tl.lockGfxRoot).transform;
		GameObject bar = Node("npcHealthBar", p.transform, 0f, 2.4f, 0f);
		entity_healthBar hb = Add<entity_healthBar>(bar);
		Bind(hb, "startPos endPos startBone endBone AstartPos AendPos AstartBone AendBone armorR");
		hb.endPos.localPosition = new Vector3(1f, 0f, 0f);
		hb.AendPos.localPosition = new Vector3(1f, 0f, 0f);
		tl.npcHealthBar = bar.transform;
		tl.playerWalk = w;

		Bind(items, "npcEyeTarget playerGun lowHealthSigns[1] auSrc clip_WaterD clip_p1_Pain1 clip_p1_Pain2 clip_p2_Pain1 clip_p2_Pain2 clip_FreeFall clip_Cough1 clip_Cough2 clip_p1_death1 clip_p1_death2 clip_p1_death3 clip_p2_death1 clip_p2_death2 clip_p2_death3");
		items.npcEyeTarget.localPosition = new Vector3(0f, 1.4f, 0f);
		items._transform = p.transform;
		items.playerSound = snd;
		items.playerWalk = w;
		w.playerItems = items;

		GameObject skeleton = Node("skeleton", p.transform);
		GameObject ragdoll = Node("ragdoll", p.transform);
		w.playerRagdoll = ragdoll;
		w.tr_animBones = new Transform[bones.Length];
		w.p_ragdollRigidBodies = new Rigidbody[bones.Length];
		// There are two slots, filled only by the shins: i 2 maps to 0 and i 4 maps to 1 through i
		// / 2 - 1.
		items.playerRipJoints = new Player_ripJoint[2];
		for (int i = 0; i < bones.Length; i++) {
			w.tr_animBones[i] = Node(bones[i], skeleton.transform, bonePos[i].x, bonePos[i].y, bonePos[i].z).transform;
			// Only the head (index 10) gets the "p1HS" tag; every other bone is tagged "Player1".
			GameObject b = Node(bones[i], ragdoll.transform, bonePos[i].x, bonePos[i].y, bonePos[i].z, i == 10 ? "p1HS" : "Player1");
			Rigidbody brb = Body(b, true);
			Ball(b, 0.14f, false, "Player1");
			Player_ragdollBone rbone = Add<Player_ragdollBone>(b);
			rbone.isPhysCollider = true;
			rbone.rb_Self = brb;
			rbone.playeritems = items;
			w.p_ragdollRigidBodies[i] = brb;
			if (i > 0) {
				ConfigurableJoint j = Add<ConfigurableJoint>(b);
				j.connectedBody = w.p_ragdollRigidBodies[boneParent[i]];
				// With linear motion locked and angular motion limited, each bone stays at its
				// distance from its parent and can only turn.
				j.xMotion = j.yMotion = j.zMotion = ConfigurableJointMotion.Locked;
				j.angularXMotion = j.angularYMotion = j.angularZMotion = ConfigurableJointMotion.Limited;
			}
			if (i == 2 || i == 4) {
				// The ConfigurableJoint added just above is what confJoint picks up, so the rip
				// must come after the joint. Both shins pass the i > 0 test, so each has one.
				Player_ripJoint rip = Add<Player_ripJoint>(b);
				Bind(rip, "auSrc[1] ps_p1_BloodSprays[1] ps_p2_BloodSprays[1]");
				rip.rb_Rip = brb;
				rip.confJoint = b.GetComponent<ConfigurableJoint>();
				items.playerRipJoints[i / 2 - 1] = rip;
			}
		}
		// The hips' object is recorded as rootBone on every bone, the hips themselves included.
		foreach (Rigidbody b in w.p_ragdollRigidBodies) { b.GetComponent<Player_ragdollBone>().rootBone = w.p_ragdollRigidBodies[0].gameObject; }
		return p;
	}
}
