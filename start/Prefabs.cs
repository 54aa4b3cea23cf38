/*
 * Register hands Engine.RegisterResource one builder per path: the two path lists through shared
 * builders, then each named effect, item and prefab with its own arguments. Player and Monster
 * load by the same "start/" paths Register uses, so the names must match in both places.
 */
using System;
using UnityEngine;

// The Resources the code loads by path, and the prefabs the stages bind to inspector fields (the player, the monsters
// of the npcList waves, the squid boss's projectiles), registered under "start/..." so that they are assets too.
public static class Prefabs
{
	/// <summary>
	/// Each path here is built by PrefabFx.Blank under its last path segment, so
	/// "Player/pStake1Explo" is named "pStake1Explo".
	/// </summary>
	static readonly string[] blanks = {
		"Player/p_PickupResFX", "playerHitFx1", "playerHitFx2", "Player/pStake1Explo", "Player/pStake2Explo", "npc_Defx", "p1_Defx",
		"p2_Defx", "npc_FatDefx", "npc_SpawnFx", "npcAgentWarp", "w_ripple", "start/quadshot_Explo",
		"fireBallM1_Explo", "fireBall3b_Explo", "snake1proj3_Explo", "snake2proj_Explo", "fireBall2_Explo", "bishop2Ball2_Explo",
		"bishop3Ball_Explo", "fireBall1_Explo", "fireBall1a_Explo", "fireBall4_Explo", "fireBall4a_Explo", "fireBall5_Explo",
		"fireBall8_Explo", "fireBallB_Explo", "boneBall1_Explo", "iceBall1_Explo", "fireBall10_Explo", "fireBallRH_Explo", "fireBall11_Explo"
	};
	/// <summary>
	/// These go through PrefabFx.Fireball with only a name; the fireballs below that need more
	/// arguments are registered one by one.
	/// </summary>
	static readonly string[] fireballs = {
		"fireBallM1", "fireBall2a", "bishop2Ball", "bishop3Ball", "fireBall1", "fireBall1a", "fireBall4", "fireBall4a", "fireBall5",
		"fireBall12", "fireBall8", "fireBallB", "iceBall1", "fireBall10", "fireBallRH", "fireBall11", "start/quadshot"
	};

	public static void Register()
	{
		// A foreach variable is fresh on each pass in C# 5 and later, so each lambda keeps its own
		// path.
		foreach (string p in blanks) { R(p, () => PrefabFx.Blank(Name(p))); }
		foreach (string p in fireballs) { R(p, () => PrefabFx.Fireball(Name(p))); }
		R("DeathSpotlight1", () => PrefabFx.Lamp("DeathSpotlight1"));
		R("DeathSpotlight2", () => PrefabFx.Lamp("DeathSpotlight2"));
		R("Player/pStake1", () => PrefabFx.Stake(1));
		R("Player/pStake2", () => PrefabFx.Stake(2));
		// Builders that take no arguments are passed as method groups, without a lambda.
		R("Player/p_bulletc", PrefabFx.Shell);
		R("Player/pGrenade", PrefabFx.Grenade);
		R("Player/waveBomb", PrefabFx.WaveBomb);
		R("resource1", PrefabFx.Resource);
		R("i_res1", () => PrefabFx.Item("i_res1", "res_Res", e.RT.ECTO));
		R("mummy2Ball", () => PrefabFx.Fireball("mummy2Ball", e.P.DEFAULT, true));
		R("boneBall1", () => PrefabFx.Fireball("boneBall1", e.P.BONEBALL));
		R("wizard2_magic1", () => PrefabFx.Fireball("wizard2_magic1", e.P.WIZARDHAWK));
		R("mummy2Shadow", () => PrefabFx.Shadow("mummy2Shadow"));
		R("npc_Spec3", () => PrefabFx.Chain("npc_Spec3"));
		R("npc_Spec4", () => PrefabFx.Chain("npc_Spec4"));
		R("npcGrenade", () => PrefabFx.Gas("npcGrenade", true, false));
		R("mspawn_ball2", () => PrefabFx.Gas("mspawn_ball2", true, false));
		R("squidgas_Explo", () => PrefabFx.Gas("squidgas_Explo", false, false));
		R("squidBoss_gas", () => PrefabFx.Gas("squidBoss_gas", false, false));
		R("bouncyboom1", () => PrefabFx.Gas("bouncyboom1", false, true));
		R("wizardDropping", () => PrefabFx.WizBomb("wizardDropping"));
		R("icewallshot1", () => PrefabFx.IceWall("icewallshot1"));
		R("redHandTwigs", () => PrefabFx.Twigs("redHandTwigs"));
		R("redhandWave", () => PrefabFx.Wave("redhandWave", "REDWAVE1"));
		R("redhandWave2", () => PrefabFx.Wave("redhandWave2", "REDWAVE2"));
		R("Sound/Button", () => PrefabKit.Clip("Button", 0.3f));
		R("start/PLAYER", PrefabPlayer.Build);
		// SCARABEUS is not in names, so it gets its own path below.
		foreach (string n in PrefabMonsters.names) { R("start/npc/" + n, () => PrefabMonsters.Build(n)); }
		R("start/npc/SCARABEUS", () => PrefabMonsters.Build("SCARABEUS"));
		R("start/prop_barrel", StageEntities.Barrel);
		R("start/item_health", () => PrefabFx.Item("healthItem", "res_Health", e.RT.HEALTH));
		R("start/item_armor", () => PrefabFx.Item("armorItem", "res_Armor", e.RT.ARMOR));
	}

	static void R(string path, Func<UnityEngine.Object> build)
	{
		Engine.RegisterResource(path, build);
	}

	static string Name(string path)
	{
		// LastIndexOf returns -1 when there is no '/', so the +1 makes the whole string the name:
		// "fireBall1" stays as it is, while "start/quadshot" becomes "quadshot".
		return path.Substring(path.LastIndexOf('/') + 1);
	}

	public static GameObject Player { get { return PrefabKit.Load("start/PLAYER"); } }

	public static GameObject Monster(string name)
	{
		return PrefabKit.Load("start/npc/" + name);
	}
}
