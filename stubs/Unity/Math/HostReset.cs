// Stand-in glue (not a Unity name): Engine.Reset returns the maths and host services to a fresh player's state.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class HostReset
	{
		[ModuleInitializer]
		internal static void Hook()
		{
			Engine.onReset += () =>
			{
				Random.InitState(0);
				PlayerPrefs.Forget();
				QualitySettings.masterTextureLimit = 0;
				QualitySettings.vSyncCount = 1;
				QualitySettings.antiAliasing = 0;
				RenderSettings.fog = false;
			};
		}
	}
}
