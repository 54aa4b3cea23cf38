using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static PrefabKit;

// The monster prefabs of the stages' npcList waves, one per name game_Manager.initCache knows. Each is a root with
// npc_Self, npc_movement, npc_State, npc_sfx and the Animation; a nav agent child that walks (its eye is where the
// body floats and the body's animation bone); the body (moveModel, tagged EnemyTarget) with its bone, meshes and two
// hands that are the melee weapons; the bosses add their animation sets, effects and boss parts.
public static class PrefabMonsters
{
	public static readonly string[] names = {
		"MUMMY1", "MUMMY2", "SNAKE1", "SNAKE2", "BISHOP1", "BISHOP2", "BISHOP3", "MERMAD1", "MERMAD2", "MOUTHSPAWN", "MOUTHSPAWN2",
		"SQUID1", "SQUID2", "WIZARD1", "WIZARD2", "SKELETON1", "SKELETON2", "SKELETON3", "RAVEN1", "TINY", "EYETOWER",
		"SQUIDBOSS", "REDHAND", "PMASTER"
	};

	// the bosses' health: what one player with a new save beats in one life on NORMAL (half again in duologue)
	static readonly Dictionary<string, float> bossHealth = new Dictionary<string, float> { { "SQUIDBOSS", 2000f }, { "REDHAND", 200f }, { "PMASTER", 2500f } };

	public static bool isBoss(string name)
	{
		return bossHealth.ContainsKey(name);
	}

	public static GameObject Build(string name)
	{
		bool boss = isBoss(name);
		npc_State.TYPE type = name == "RAVEN1" ? npc_State.TYPE.RAVEN : (npc_State.TYPE)Enum.Parse(typeof(npc_State.TYPE), name);
		GameObject root = Node(name, null, 0f, 0f, 0f, name);
		npc_Self s = Add<npc_Self>(root);
		npc_movement m = Add<npc_movement>(root);
		npc_State st = Add<npc_State>(root);
		npc_sfx sfx = Add<npc_sfx>(root);
		st.NPCTYPE = type;
		st.npcSelf = s;
		Bind(st, "npcGun2");
		Bind(sfx, "npcAudioSrc npcDeathSrc npc_charge npc_pain npc_pain_2 npc_death npc_idle npc_closeHit npc_meleeHit npc_meleeCharge npc_Spawn npc_Flee npc_Strafe npc_FastSpeed");
		sfx.npc_meleeCharge = Clip("npc_meleeCharge", 0.4f);

		GameObject agentGo = Node("agent", root.transform);
		NavMeshAgent agent = Add<NavMeshAgent>(agentGo);
		agent.speed = boss ? 2.5f : 3.5f;
		agent.stoppingDistance = 0.5f;
		GameObject eye = Node("eye", agentGo.transform, 0f, 1f, 0f);
		m.Agent = agent;
		m.npcEye = eye.transform;
		m.eyeCalc = Node("eyeCalc", eye.transform).transform;
		m.strafePerp = Node("strafePerp", agentGo.transform).transform;
		m.npcState = st;
		m.npc_isAngryAtPlayer = true;
		m.npc_floorCheckMask = 1;
		m.npc_waitNextMoveMIN = 0.2f;
		m.npc_waitNextMoveMAX = 0.8f;
		m.npc_MeleeSpeed = 5f;
		m.npc_StrafeSpeed = 6f;
		m.npc_StingerMeleeSpeed = 6f;
		m.meleeMidDistance = boss ? 5f : 0f;
		m.meleeFarDistance = boss ? 8f : 0f;
		m.meleeTriggerDistance = boss ? 3f : 1.8f;

		GameObject body = Node("body", root.transform, 0f, 1f, 0f, "EnemyTarget", 17);
		Rigidbody brb = Body(body, true);
		SphereCollider bc = Ball(body, boss ? 1f : 0.7f, false, "npc_generic_pmat");
		npc_Bone bone = Add<npc_Bone>(body);
		bone.npcSelf = s;
		bone.npcBBox = bc;
		bone.rb_Self = brb;
		bone.isPhysCollider = true;
		bone.isPmasterHead = type == npc_State.TYPE.PMASTER;
		m.moveModel = brb;
		m.s_MoveModel = body.transform;
		GameObject head = Node("head", body.transform, 0f, 0.4f, 0f);
		m.npcEyes = new[] { Node("eyeL", head.transform, 0f, 0f, 0.3f).transform };

		Bind(s, "npcMesh[1] npcPainMesh[1] npcProjectileChargePfx[1] npc_FirePos npc_FirePos2 deathFxPos inFronOfNpc npcAttackPos1 lockTarget Leftps Rightps Left2ps Right2ps psFx1 npcLeftL npcRightL");
		Bind(s, "turnOffOnDeath[" + (type == npc_State.TYPE.SQUID2 ? 4 : 2) + "]");
		foreach (Transform t in new[] { st.npcGun2, s.npcMesh[0].transform, s.npcPainMesh[0].transform, s.npc_FirePos, s.npc_FirePos2, s.deathFxPos, s.inFronOfNpc, s.npcAttackPos1, s.lockTarget }) {
			t.SetParent(body.transform, false);
		}
		s.npcMesh[0].name = name;
		s.npcPainMesh[0].name = name + "_pain";
		s.npc_FirePos.localPosition = new Vector3(0f, 0.3f, 0.7f);
		s.npc_FirePos2.localPosition = new Vector3(0f, 0.6f, 0.7f);
		s.inFronOfNpc.localPosition = new Vector3(0f, -0.5f, 1.5f);
		s.npcAttackPos1.localPosition = new Vector3(0f, -1f, 3f);
		s.npcState = st;
		s.npcMovement = m;
		s.npcSfx = sfx;
		s.npc_RootMover = body;
		s.isBoss = boss;
		s.npc_Health = boss ? bossHealth[name] : 130f;
		s.npc_Health_Duo = s.npc_Health * 1.5f;
		s.npcProjectileDamage = 5f;
		s.npc_painChance = 0.6f;
		s.npc_strafeChance = 0.3f;
		s.npc_meleeChance = 0.5f;
		s.npc_fleeChance = boss ? 0f : 0.15f;
		s.npc_PainTime = 0.5f;
		s.npc_SwordPainTimeMin = 0.4f;
		s.npc_SwordPainTimeMax = 0.8f;
		s.npc_MeleeTime = 0.6f;
		s.npc_FirstMeleeAfterPain = 0.3f;
		s.npcPainVelocityMagn = 2f;
		s.npcSwordPainVelocityMagn = 3f;
		s.npc_SpecProj1Chance = 0.3f;
		s.npc_useMeleeAttack = true;
		s.npc_useProjectileAttack = type != npc_State.TYPE.TINY && type != npc_State.TYPE.EYETOWER && type != npc_State.TYPE.SCARABEUS;
		s.npcLookMask = 1 | (1 << 15) | (1 << 29);
		// the bones: the body, the snakes' two neck bones, the two hands (the melee weapons), each held to the body by a
		// joint and following its animation bone under the agent's eye during melee; the PMASTER's, on layer 17 as its body
		// is not, are what the sword hits
		bool snake = type == npc_State.TYPE.SNAKE1 || type == npc_State.TYPE.SNAKE2;
		string[] bones = snake ? new[] { "neck1", "neck2", "lhand", "rhand" } : new[] { "lhand", "rhand" };
		s.npc_Rigidbodies = new Rigidbody[bones.Length + 1];
		s.npc_AnimBones = new Transform[bones.Length + 1];
		s.npc_Rigidbodies[0] = brb;
		s.npc_AnimBones[0] = eye.transform;
		s.npcMeleeWeapons = new npc_meleeWeapon[2];
		for (int i = 0; i < bones.Length; i++) {
			bool hand = bones[i].EndsWith("hand");
			Vector3 at = hand ? new Vector3(bones[i] == "lhand" ? -0.4f : 0.4f, 0f, 0.4f) : new Vector3(0f, 0.3f, 0.3f) * (i + 1);
			GameObject b = Node(bones[i], body.transform, at.x, at.y, at.z, type == npc_State.TYPE.PMASTER ? "EnemyTarget" : null);
			s.npc_Rigidbodies[i + 1] = Body(b, true, false);
			Add<FixedJoint>(b).connectedBody = brb;
			s.npc_AnimBones[i + 1] = Node(bones[i] + "Bone", eye.transform, at.x, at.y, at.z).transform;
			if (!hand) { continue; }
			npc_meleeWeapon mw = Add<npc_meleeWeapon>(b);
			mw.npcSelf = s;
			mw.MELEETYPE = type;
			mw.coll = Ball(b, 0.35f, false, "npc_generic_pmat");
			if (type == npc_State.TYPE.REDHAND) { mw.meleeRend = Add<MeshRenderer>(b); }
			s.npcMeleeWeapons[bones[i] == "lhand" ? 0 : 1] = mw;
		}
		s.npcLeftHand = s.npcMeleeWeapons[0].GetComponent<Rigidbody>();
		s.npcRightHand = s.npcMeleeWeapons[1].GetComponent<Rigidbody>();
		s.npcLeftL.transform.SetParent(s.npcLeftHand.transform, false);
		s.npcRightL.transform.SetParent(s.npcRightHand.transform, false);

		Animation anim = Add<Animation>(root);
		anim.playAutomatically = false;
		s.npc_Animation = anim;
		Bind(s, "ac_Spawn ac_MeleeStarts[3] ac_MeleeAttack[3] ac_ProjStarts[2] ac_ProjAttack[2]");
		anim.clip = s.ac_Spawn;
		if (boss) {
			npc_bossAnims ba = Add<npc_bossAnims>(root);
			Bind(ba, "idle[2] closeMeleeStart[5] closeMelee[5] midMeleeStart[3] midMelee[3] farMeleeStart[3] farMelee[3] vulnerAttackStart[1] vulnerAttack[1] specAttackStart[2] specAttack[2] death[2] aFx[7]", false, body.transform);
			ba.npcSelf = s;
			s.npcBossAnims = ba;
			AddClips(anim, ba);
			if (type == npc_State.TYPE.PMASTER) { pmasterParts(s, m, ba); }
		}
		AddClips(anim, s);
		if (type == npc_State.TYPE.SCARABEUS) { scarabParts(s, body); }
		return root;
	}

	// the scarab a scripted spawner drops: it walks (its body's "scarab_walk"), and a player touching it gets health
	static void scarabParts(npc_Self s, GameObject body)
	{
		Anim(Add<Animation>(body), "scarab_walk");
		s.deadWormMesh = Add<MeshRenderer>(Node("deadMesh", body.transform));
		GameObject pick = Node("pickup", body.transform, 0f, 0f, 0f, "Untagged", 2);
		Ball(pick, 0.7f, true);
		npc_scarab sc = Add<npc_scarab>(pick);
		sc.npcSfx = s.npcSfx;
		sc.addHealth = true;
		Bind(sc, "npcDropFx");
	}

	// the PMASTER's close melee (aFx[0], on its body: its trigger hands the hit to npc_pmasterMelee), lava plane and light
	static void pmasterParts(npc_Self s, npc_movement m, npc_bossAnims ba)
	{
		npc_pmasterMelee pm = Add<npc_pmasterMelee>(ba.aFx[0].gameObject);
		pm.npcSelf = s;
		pm.meleeTime = 0.5f;
		pm.damage = 20f;
		GameObject hit = Node("meleeHit", ba.aFx[0], 0f, 0f, 1.5f);
		pm.coll = Ball(hit, 1.2f, true);
		Body(hit, true, false);
		Add<entity_triggerSend>(hit).pmasterScript = pm;
		hit.SetActive(false);
		m.pmasterLavaPlane = Node("lavaPlane", null, 0f, -2f, 0f).transform;
		m.pmasterLavaPlane.SetParent(s.transform, true);
		m.pmasterLight = Add<Light>(Node("pmasterLight", s.transform, 0f, 8f, 0f));
	}

	// every clip of the component's AnimationClip fields is known to the Animation, as the prefab's clip list
	static void AddClips(Animation anim, Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			if (f.FieldType == typeof(AnimationClip) && f.GetValue(c) != null) {
				AnimationClip clip = (AnimationClip)f.GetValue(c);
				anim.AddClip(clip, clip.name);
			} else if (f.FieldType == typeof(AnimationClip[])) {
				foreach (AnimationClip clip in (AnimationClip[])f.GetValue(c)) { anim.AddClip(clip, clip.name); }
			}
		}
	}
}
