using UnityEngine;
using static PrefabKit;

// The prefabs game_Manager pools or instantiates by name: the player's stakes, grenade and wave bomb, the monsters'
// projectiles (each with the behaviour the code sends its messages to), gas, bombs, ice walls and boss attacks,
// resources and items; blank placeholders (a particle system) where a prefab is only art.
public static class PrefabFx
{
	public const int projectileLayer = 19;
	public const int playerTriggerLayer = 26;

	public static GameObject Blank(string name)
	{
		GameObject g = Node(name);
		Add<ParticleSystem>(g);
		return g;
	}

	public static GameObject Lamp(string name)
	{
		GameObject g = Node(name);
		Add<Light>(g);
		return g;
	}

	public static GameObject Stake(int pid)
	{
		GameObject g = Node("pStake" + pid, null, 0f, 0f, 0f, "pStake" + pid, pid == 1 ? 11 : 24);
		Body(g, false, false);
		Player_pStake s = Add<Player_pStake>(g);
		s.capColl = Add<CapsuleCollider>(g);
		s.capColl.radius = 0.06f;
		s.capColl.height = 0.5f;
		s.capColl.direction = 2;
		s.capColl.sharedMaterial = new PhysicMaterial("pStake_pmat");
		Bind(s, "ectoFx chargedSize");
		s.ectoFx.SetActive(false);
		return g;
	}

	public static GameObject Shell()
	{
		GameObject g = Node("p_bulletc", null, 0f, 0f, 0f, null, 2);
		Body(g, false);
		Ball(g, 0.03f, false, "bulletc");
		return g;
	}

	public static GameObject Grenade()
	{
		GameObject g = Node("pGrenade", null, 0f, 0f, 0f, null, 25);
		Player_grenade gr = Add<Player_grenade>(g);
		gr.rbG = Body(g, false);
		Ball(g, 0.25f, false, "grenade");
		Bind(gr, "grenadeR gBladeR");
		return g;
	}

	public static GameObject WaveBomb()
	{
		GameObject g = Node("waveBomb");
		Add<Player_waveBomb>(g);
		Add<ParticleSystem>(g);
		Add<MeshRenderer>(g);
		return g;
	}

	// a ball flying by force, hurting the player it hits (npc_projectile), or by a ballistic arc (npc_projectileTrajectory)
	public static GameObject Fireball(string name, e.P kind = e.P.DEFAULT, bool trajectory = false)
	{
		GameObject g = Node(name, null, 0f, 0f, 0f, "npcProjectile", projectileLayer);
		Body(g, false, false);
		Ball(g, 0.2f, false, "npcProjectile");
		if (trajectory) {
			npc_projectileTrajectory t = Add<npc_projectileTrajectory>(g);
			Bind(t, "exploRange");
			t.exploRange.isTrigger = true;
			t.auSrc = Sound(g, name);
		} else {
			npc_projectile p = Add<npc_projectile>(g);
			Bind(p, "exploRange");
			p.exploRange.isTrigger = true;
			p.rbSelf = g.GetComponent<Rigidbody>();
			p.auSrc = Sound(g, name, 1f, MouseLookY.amg_sfx);
			p.specProjectileType = kind;
		}
		return g;
	}

	// the snakes' winding projectile: kinematic, moved by its own FixedUpdate once setStart arrives
	public static GameObject Chain(string name)
	{
		GameObject g = Node(name, null, 0f, 0f, 0f, "npcProjectile", projectileLayer);
		Body(g, true, false);
		npc_projectileChain c = Add<npc_projectileChain>(g);
		c.myC = Ball(g, 0.25f, true, "npcProjectile");
		c.auSrc = Sound(g, name, 1f, MouseLookY.amg_sfx);
		c.lifeTime = 3f;
		c.projectileSpeed = 0.15f;
		Bind(c, "pS rbChilds[2]");
		return g;
	}

	// red-hand twigs: a kinematic trigger that hurts the player it touches
	public static GameObject Twigs(string name)
	{
		GameObject g = Node(name, null, 0f, 0f, 0f, "redhandProj1", playerTriggerLayer);
		Body(g, true, false);
		npc_triggerProjectile t = Add<npc_triggerProjectile>(g);
		t.myC = Ball(g, 1f, true);
		t.auSrc = Sound(g, name, 1f, MouseLookY.amg_sfx);
		t.lifeTime = 2f;
		t.doesGoThruWalls = true;
		Add<MeshRenderer>(g);
		return g;
	}

	// gas, skull balls and red-hand balls: an entity_squidGas on a child, hurting by trigger until its effect ends
	public static GameObject Gas(string name, bool skull, bool rhBall)
	{
		GameObject root = Node(name, null, 0f, 0f, 0f, null, playerTriggerLayer);
		Rigidbody rb = Body(root, !skull && !rhBall, false);
		GameObject g = Node("gas", root.transform, 0f, 0f, 0f, skull || rhBall ? "SKULLBALL" : "GAS");
		Ball(g, skull || rhBall ? 0.4f : 1.5f, true);
		Add<MeshRenderer>(g);
		entity_squidGas gas = Add<entity_squidGas>(g);
		gas.isSkullBall = skull;
		gas.isRhBall = rhBall;
		gas.rbSelf = rb;
		Bind(gas, "startFx endFx turnOffthis");
		gas.endSfx = Sound(g, name + "_end", 1f, MouseLookY.amg_sfx);
		gas.hurtSfx = Sound(g, name + "_hurt", 1f, MouseLookY.amg_sfx);
		gas.startFx.duration = 3f;
		return root;
	}

	public static GameObject WizBomb(string name)
	{
		GameObject g = Node(name, null, 0f, 0f, 0f, "npcProjectile", projectileLayer);
		npc_bomb b = Add<npc_bomb>(g);
		b.myColl = Ball(g, 1f, true);
		Body(g, true, false);
		Bind(b, "wbps[1] explops[1]");
		b.ausrcs = new[] { Sound(g, "wizBomb_fuse", 1f, MouseLookY.amg_sfx), Sound(g, "wizBomb_explo", 1f, MouseLookY.amg_sfx) };
		return g;
	}

	// the mummy's ghost: it copies the pose of its caster's bones (three: body and hands)
	public static GameObject Shadow(string name)
	{
		GameObject g = Node(name, null, 0f, 0f, 0f, "npcProjectile", projectileLayer);
		Body(g, false, false);
		entity_mummy2Projectile m = Add<entity_mummy2Projectile>(g);
		Bind(m, "nrbs[3]");
		m.auSrc = Sound(g, name, 1f, MouseLookY.amg_sfx);
		entity_mummy2ProjectileHelper h = Add<entity_mummy2ProjectileHelper>(g);
		h.master = m;
		h.myColl = Ball(g, 0.5f, true);
		return g;
	}

	public static GameObject IceWall(string name)
	{
		GameObject root = Node(name);
		entity_iceWallRoot r = Add<entity_iceWallRoot>(root);
		r.colliders = new Collider[3];
		r.meshRs = new Renderer[3];
		for (int i = 0; i < 3; i++) {
			GameObject piece = Node("ice" + i, root.transform, i - 1f, 1f, 0f, "iceWall");
			Body(piece, true, false);
			entity_iceWall w = Add<entity_iceWall>(piece);
			w.cTrigger = r.colliders[i] = Box(piece, 1f, 2f, 0.4f, true);
			w.meshR = r.meshRs[i] = Add<MeshRenderer>(piece);
			Bind(w, "ps");
			w.auSrc = Sound(piece, "iceWall", 1f, MouseLookY.amg_sfx);
		}
		return root;
	}

	// the red hand's ground waves (REDWAVE1, REDWAVE2 for the second attack): a hurting trigger that is gone after 2 s
	public static GameObject Wave(string name, string tag)
	{
		GameObject g = Twigs(name);
		g.tag = tag;
		Add<trigger_Hurt>(g).tWait = 0.5f;
		g.GetComponent<SphereCollider>().radius = 1.5f;
		return g;
	}

	// a monster's drop that flies to the killer's HUD collector (entity_Resource and its pickup trigger)
	public static GameObject Resource()
	{
		GameObject g = Node("resource1", null, 0f, 0f, 0f, "resource1", 13);
		entity_Resource r = Add<entity_Resource>(g);
		r.rigidbod = Body(g, true, false);
		Ball(g, 0.2f, false, "resource");
		Bind(r, "rMesh pickupFX");
		r.rScale_small = Vector3.one * 0.3f;
		r.rScale_big = Vector3.one;
		r.ITEMTYPE = entity_Resource.ITM.I_RESOURCE;
		GameObject t = Node("PlayerCollider", g.transform);
		r.entResTrig = Add<entity_resourceTrigger>(t);
		r.entResTrig.sCollider = r.resTriggerColl = Ball(t, 0.8f, true);
		return g;
	}

	// a pickup: a body with a child named res_Res, res_Health or res_Armor (entity_item), whose sCollider names the item
	// to the player; the trigger that detects the player is apart, on the child's own body, so the item is taken once
	public static GameObject Item(string name, string trigger, e.RT type)
	{
		GameObject g = Node(name, null, 0f, 0f, 0f, null, 13);
		Rigidbody rb = Body(g, false);
		Ball(g, 0.25f, false, "pottery");
		Add<MeshRenderer>(g);
		entity_ItemCollectable ic = Add<entity_ItemCollectable>(g);
		ic.selfRb = rb;
		ic.selfIc = ic;
		ic.resType = type;
		GameObject t = Node(trigger, g.transform);
		Body(t, true, false);
		entity_item it = Add<entity_item>(t);
		it.sCollider = Ball(t, 0.25f, true);
		it.sCollider.enabled = false;
		Ball(Node("itemTrigger", t.transform), 0.7f, true);
		it.myType = type;
		it.myItemCollectable = ic;
		return g;
	}
}
