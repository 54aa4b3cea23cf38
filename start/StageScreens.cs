using UnityEngine;
using static PrefabKit;

// A stage's level-end gate (opened by the last kill; the failure and victory screens it leads to live in the hub), and
// in the warp hub its warp points, their warp objects and the "Warp to level N" screen, which start active so that
// their Awake registers and hides them.
public static class StageScreens
{
	public static void Gate()
	{
		GameObject gate = Node("levelEndGate", null, 0f, 1.1f, 20f);
		Body(gate, true, false);
		Box(gate, 16f, 2f, 2f, true);
		trigger_LevelEndGate leg = Add<trigger_LevelEndGate>(gate);
		leg.auSrc = Sound(gate, "gateEnter", 1f, MouseLookY.amg_sfx);
		leg.gateLoop = Sound(Node("gateLoop", gate.transform), "gateLoop", 1f, MouseLookY.amg_sfx);
		leg.gateLoop.loop = true;
		leg.gateLoop.playOnAwake = true;
		leg.tTarget = Node("tTarget", gate.transform, 0f, 0f, 2f).transform;
	}

	// the warp hub: a warp point per target stage, each holding the warp object a sword hit starts (Player_swordTrigger
	// has a LevelWarp case; Player_pStake has none)
	public static void Warp(int[] targets)
	{
		GameObject wtlsGo = Node("warpToLevelScreen", null, 0f, 3f, 0f);
		entity_WarpToLevelScreen wtls = Add<entity_WarpToLevelScreen>(wtlsGo);
		wtls.wtlText = Add<TextMesh>(Node("warpText", wtlsGo.transform));

		GameObject hub = Node("warpHub");
		trigger_warp2Level w2l = Add<trigger_warp2Level>(hub);
		w2l.warpPoints = new trigger_warp2Level.wp[targets.Length];
		for (int i = 0; i < targets.Length; i++) {
			GameObject point = Node("warp" + targets[i], hub.transform, (i - (targets.Length - 1) / 2f) * 4f, 0f, 0f);
			GameObject obj = Node("warpObject", point.transform, 0f, 1f, 1.5f, "LevelWarp");
			Body(obj, false, false).constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
			entity_levelWarpObject wo = Add<entity_levelWarpObject>(obj);
			wo.coll = Ball(obj, 0.5f, false, "metal");
			Bind(wo, "lockTarget dbText ops");
			w2l.warpPoints[i] = new trigger_warp2Level.wp { tr_teleport = point.transform, i_level2load = targets[i] };
		}
	}
}
