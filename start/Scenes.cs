// The game's scenes in build order (0 intro, 1 lev00, 2 upgrade, then the stages and the warp hub) and its Resources.
using UnityEngine;

public static class Scenes
{
	public static void RegisterAll()
	{
		Engine.RegisterScene("intro", MenuScenes.Intro);
		Engine.RegisterScene("lev00", MenuScenes.Lev00);
		Engine.RegisterScene("upgrade", MenuScenes.Upgrade);
		Stages.Register();
		Prefabs.Register();
	}
}
