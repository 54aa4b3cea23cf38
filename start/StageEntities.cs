/*
 * Build lays out the entities one after another, mostly through Trigger, which makes a
 * floor-standing box volume. Props, Door, Torch, Train and Spawner each build one piece. The door
 * is built before the sender and the spawner because both target its GameObject. Barrel is also a
 * registered resource that Props loads, and the Load calls here read paths that Prefabs.Register
 * sets up.
 */
using UnityEngine;
using static PrefabKit;

// The level entities every stage holds, one of each kind the code offers, on the floor where a player can walk to them:
// a row along the left side (x -14) and one along the right side (x 14), from the spawners (z -10) to the gate (z 20).
public static class StageEntities
{
	static GameObject Trigger(string name, float x, float z, float sx, float sy, float sz, string tag = null, int layer = 0)
	{
		// The centre sits half the height plus 0.05 up, so the box's bottom floats 0.05 above y 0.
		// A height of 2 puts the centre at 1.05.
		GameObject g = Node(name, null, x, sy / 2f + 0.05f, z, tag, layer);
		Box(g, sx, sy, sz, true);
		return g;
	}

	public static void Build()
	{
		Props();

		GameObject hurt = Trigger("hurtVolume", -14f, -8f, 2f, 1f, 2f, "smallDmg");
		trigger_Hurt th = Add<trigger_Hurt>(hurt);
		Bind(th, "hurtPfx1 hurtPfx2");
		th.asrc = Sound(hurt, "hurt", 1f, MouseLookY.amg_sfx);

		// The slab is 300 by 2 by 300, centred 30 below the floor. It spans x and z from -150 to
		// 150 and y from -31 to -29.
		GameObject remove = Node("removeVolume", null, 0f, -30f, 0f);
		Box(remove, 300f, 2f, 300f, true);
		Add<trigger_Remove>(remove);

		GameObject ice = Node("iceWall", null, -14f, 1f, -4f, "iceWall");
		Body(ice, true, false);
		entity_iceWall iw = Add<entity_iceWall>(ice);
		iw.cTrigger = Box(ice, 2f, 2f, 0.4f, true);
		iw.meshR = Add<MeshRenderer>(ice);
		Bind(iw, "ps");
		iw.auSrc = Sound(ice, "iceBreak", 1f, MouseLookY.amg_sfx);

		GameObject water = Trigger("water", -14f, 0f, 3f, 0.6f, 3f, "water");
		trigger_Water tw = Add<trigger_Water>(water);
		tw.waterStep = Clip("waterStep", 0.3f);
		tw.defStepSound = Clip("step", 0.3f);
		Add<trigger_waterSfx>(water);

		GameObject tele = Trigger("teleport", -14f, 4f, 1.5f, 2f, 1.5f);
		// The teleport target has no parent, so it stays at (0, 0.2, -6) in world space.
		Add<trigger_teleport>(tele).teleportTargetPos = Node("teleportTarget", null, 0f, 0.2f, -6f).transform;
		Add<trigger_teleportMirror>(Trigger("teleportMirror", -14f, 8f, 1.5f, 2f, 1.5f));

		// The ball sits at x -11, outside the pull volume, whose x runs from -16 to -12.
		GameObject ballGo = Node("pullBall", null, -11f, 0.4f, 12f, "Physics", 13);
		Rigidbody ball = Body(ballGo, false);
		ball.mass = 3f;
		ball.drag = 3f;
		Ball(ballGo, 0.4f, false, "wood");
		GameObject pull = Trigger("pullToward", -14f, 12f, 4f, 2f, 4f);
		Add<trigger_pushToward>(pull).rb = ball;

		GameObject chainGo = Node("chain", null, -14f, 1.2f, 16f, "Physics", 13);
		Rigidbody chain = Body(chainGo, false, false);
		chain.mass = 5f;
		chain.drag = 3f;
		Ball(chainGo, 0.3f, false, "metal");
		GameObject chainTrig = Trigger("propChain", -14f, 16f, 2f, 2f, 2f);
		trigger_propChain pc = Add<trigger_propChain>(chainTrig);
		pc.chainRb = chain;
		// hitpos is the chain's own transform, which is centred on the same x and z as its
		// trigger.
		pc.hitpos = chainGo.transform;

		GameObject magBall = Node("magnetBall", null, 14f, 0.4f, -4f, "Physics", 13);
		Rigidbody mb = Body(magBall, false);
		mb.mass = 5f;
		mb.drag = 1f;
		Ball(magBall, 0.4f, false, "metal");
		// The magnet volume is 5 by 5 and centred on the magnet ball's x and z.
		Add<entity_playerMagnet>(Trigger("playerMagnet", 14f, -4f, 5f, 2f, 5f)).useRb = mb;

		entity_Door door = Door();
		GameObject lamp = Node("actorLight", null, 14f, 3f, 0f);
		Add<Light>(lamp);
		Add<entity_actor>(lamp);

		GameObject hd = Trigger("healthDoor", 14f, 4f, 2f, 2f, 1f);
		entity_HealthDoor hdoor = Add<entity_HealthDoor>(hd);
		hdoor.hdLight = Add<Light>(Node("hdLight", hd.transform, 0f, 1.5f, 0f));
		hdoor.hdColor1 = Color.red;
		hdoor.hdColor2 = Color.green;
		hdoor.hdLow = 1f;
		hdoor.hdHigh = 5f;

		GameObject di = Trigger("distanceIndicator", 14f, 8f, 3f, 2f, 3f, null, PrefabFx.playerTriggerLayer);
		entity_PlayerDistanceIndicator pdi = Add<entity_PlayerDistanceIndicator>(di);
		Bind(pdi, "iLights[2]");
		pdi.iLights[0].color = pdi.iLights[1].color = Color.yellow;
		pdi.Target = lamp;
		// The same message is sent on entering and on leaving, aimed at the actor lamp.
		pdi.ENTERMSG = Ents.E.LIGHT_SWITCH;
		pdi.EXITMSG = Ents.E.LIGHT_SWITCH;

		GameObject senderGo = Node("sender", null, 14f, 0.5f, 10f);
		entity_Sender sender = Add<entity_Sender>(senderGo);
		sender.targetEntity = door.gameObject;
		GameObject di2 = Trigger("senderIndicator", 14f, 11f, 1.5f, 2f, 1.5f, null, PrefabFx.playerTriggerLayer);
		entity_PlayerDistanceIndicator pdi2 = Add<entity_PlayerDistanceIndicator>(di2);
		Bind(pdi2, "iLights[1]");
		pdi2.Target = senderGo;
		// Only an enter message is set for this indicator.
		pdi2.ENTERMSG = Ents.E.PLAYER_FIREAT_RESOURCEDRAIN;

		Torch();
		Train();

		GameObject tilt = Node("tiltingPlatform", null, 6f, 0.25f, 16f);
		Box(tilt, 3f, 0.5f, 3f);
		Body(tilt, true, false);
		Add<entity_TiltingPlatform>(tilt).isTiltingRandom = true;

		GameObject rnd = Node("randomItems");
		entity_spawn_random sr = Add<entity_spawn_random>(rnd);
		// The spawner draws from the two items registered in Prefabs, with at most 2 entities.
		sr.itemsToSpawn = new[] { Load("start/item_armor"), Load("start/item_health") };
		sr.SPAWNMODE = entity_spawn_random.SRMODE.PERCENTAGE;
		sr.maxEnts = 2;
		for (int i = 0; i < 4; i++) {
			// The four points land at x -6, -2, 2 and 6, all at z -4.
			GameObject rp = Node("rss_point" + i, rnd.transform, -6f + i * 4f, 0.3f, -4f, "rss_point");
			entity_rss_point rss = Add<entity_rss_point>(rp);
			Bind(rss, "debugRoot");
		}

		Spawner(door);

		GameObject amb = Node("ambientSounds", null, 0f, 2f, 0f);
		entity_audio_playrandom ap = Add<entity_audio_playrandom>(amb);
		ap.asrc = Add<AudioSource>(amb);
		// Ambient clips play through the music group, not the sfx group.
		ap.asrc.outputAudioMixerGroup = MouseLookY.amg_music;
		ap.clips = new[] { Clip("ambient1", 2f), Clip("ambient2", 3f) };
	}

	// one breakable barrel, placed by the prop list at one of its spawn points (its twin respawns it)
	static void Props()
	{
		entity_propSpawnPoints sp = Add<entity_propSpawnPoints>(Node("propSpawnPoints"));
		// The pusher below sits over the second point, at (8, -8).
		sp.propSpawnPoints = new[] { Node("propPoint0", sp.transform, -8f, 1f, -8f).transform, Node("propPoint1", sp.transform, 8f, 1f, -8f).transform };
		GameObject pusher = Trigger("physicsPusher", 8f, -8f, 2f, 2f, 2f);
		Add<trigger_physicsPusher>(pusher);
		entity_physicsPropList pl = Add<entity_physicsPropList>(Node("propList"));
		pl.physPropList = new[] { Load("start/prop_barrel") };
	}

	// a barrel that breaks under stakes and swords, drops health items and comes back 16-45 s after
	public static GameObject Barrel()
	{
		GameObject g = Node("barrel", null, 0f, 0f, 0f, "Physics", 13);
		entity_physicsProp p = Add<entity_physicsProp>(g);
		p.rigidbod = Body(g, false);
		p.rigidbod.mass = 20f;
		p.rigidbod.drag = 1f;
		p.collid = Box(g, 1f, 2f, 1f);
		p.collid.sharedMaterial = new PhysicMaterial("wood");
		Add<MeshRenderer>(g);
		p.allRb = new[] { p.rigidbod };
		p.isBreakable = true;
		p.pHealth = 15f;
		p.itemsToDrop = new[] { Load("start/item_health") };
		// itemMaxs lines up by index with itemsToDrop, so health items are capped at 2.
		p.itemMaxs = new[] { 2 };
		Bind(p, "spawnPoints[2] spawnFx");
		p.spawnPoints[0].localPosition = new Vector3(-0.4f, 1.2f, 0f);
		p.spawnPoints[1].localPosition = new Vector3(0.4f, 1.2f, 0f);
		// spawnFx starts inactive.
		p.spawnFx.SetActive(false);
		p.propRespawn = Add<entity_propRespawn>(Node("propRespawn", g.transform));
		return g;
	}

	static entity_Door Door()
	{
		GameObject g = Trigger("door", 14f, -9f, 3f, 2.5f, 2f);
		Body(g, true, false);
		entity_Door d = Add<entity_Door>(g);
		Animation anim = Add<Animation>(g);
		anim.playAutomatically = false;
		d.A_OpenDoor = Anim(anim, "OPEN", 1f);
		d.A_CloseDoor = Anim(anim, "CLOSE", 1f);
		// Unity sends an AnimationEvent to scripts on the Animation's own GameObject, so these
		// names must match methods there. entity_Door is added to g. Each clip is 1 long, so
		// events at 0 and 1 fire at its start and its end.
		d.A_OpenDoor.AddEvent(new AnimationEvent { time = 0f, functionName = "OnDoorMoveOpen" });
		d.A_OpenDoor.AddEvent(new AnimationEvent { time = 1f, functionName = "OnDoorHitBottom" });
		d.A_CloseDoor.AddEvent(new AnimationEvent { time = 0f, functionName = "OnDoorMoveClose" });
		d.A_CloseDoor.AddEvent(new AnimationEvent { time = 1f, functionName = "OnDoorHitTop" });
		Add<AudioSource>(g).outputAudioMixerGroup = MouseLookY.amg_sfx;
		d.S_DoorMoveLoop = Clip("doorMove", 0.5f);
		d.S_DoorStop = Clip("doorStop", 0.5f);
		// The blocking slab sits 1.5 along the door's local z and measures 3 by 2.5 by 0.3.
		d.doorCollider = Node("doorCollider", g.transform, 0f, 0f, 1.5f);
		Box(d.doorCollider, 3f, 2.5f, 0.3f);
		d.N_Oml = Add<OffMeshLink>(g);
		d.debugDoor = true;
		d.doorDebugText = Add<TextMesh>(Node("doorState", g.transform, 0f, 2f, 0f));
		return d;
	}

	// a torch lit while someone stands by it; a stake on its flame ("torch") puts it out for good
	static void Torch()
	{
		GameObject g = Trigger("torch", 14f, 14f, 3f, 2f, 3f);
		Body(g, true, false);
		entity_torch t = Add<entity_torch>(g);
		t.torchSound = Sound(g, "torchLoop", 2f);
		t.torchSound.loop = true;
		GameObject flame = Node("flame", g.transform, 0f, 1f, 0f, "torch");
		t.torchLight = Add<Light>(flame);
		t.torchEmitr = Add<ParticleEmitter>(flame);
		Ball(flame, 0.3f);
		Add<entity_torch_coll>(flame);
	}

	// a train passing by: its animation runs again and again, and its hurt volume ("TRAIN") pushes and hurts
	static void Train()
	{
		GameObject g = Node("train", null, 14f, 0f, 18f);
		entity_train tr = Add<entity_train>(g);
		tr.trainAnimation = Add<Animation>(g);
		tr.trainClip = Anim(tr.trainAnimation, "train_pass", 2f);
		GameObject hurt = Trigger("trainHurt", 14f, 18f, 2f, 2f, 4f, "TRAIN");
		// Keeping the world position leaves the hurt box at (14, 1.05, 18), which is a local
		// offset of (0, 1.05, 0) under the train.
		hurt.transform.SetParent(g.transform, true);
		Body(hurt, true, false);
		trigger_Hurt th = Add<trigger_Hurt>(hurt);
		th.asrc = Sound(hurt, "trainHit", 1f, MouseLookY.amg_sfx);
		th.tWait = 1f;
	}

	// the scripted monster maker: touched, it opens the door (FIRE), drops two scarabs at its points and, when both are
	// dead, sends the door FIRE again
	static void Spawner(entity_Door door)
	{
		GameObject g = Trigger("npcMaker", 6f, 8f, 2f, 1f, 2f, null, PrefabFx.playerTriggerLayer);
		Body(g, true, false);
		entity_npc_spawn_at_target s = Add<entity_npc_spawn_at_target>(g);
		s.monster = Load("start/npc/SCARABEUS");
		s.spawnNumber = 2;
		s.targetEntity = new[] { door.gameObject };
		// Touching the maker sends FIRE to the door, and solving it sends FIRE again.
		s.triggerMsgs = new[] { Ents.E.FIRE };
		s.onSolvedMsgs = new[] { Ents.E.FIRE };
		Animation anim = Add<Animation>(g);
		anim.playAutomatically = false;
		Anim(anim, "NPCMAKER_PRESS", 0.5f);
		Sound(g, "npcMaker", 1f, MouseLookY.amg_sfx);
		Node("button", g.transform);
		// Six points at local x -3.75, -2.25, -0.75, 0.75, 2.25 and 3.75, each 3 ahead;
		// spawnNumber is 2.
		for (int i = 0; i < 6; i++) { Node("point" + i, g.transform, (i - 2.5f) * 1.5f, 0f, 3f); }
	}
}
