// Stand-in plumbing for the media part of the Unity stand-in: at the end of each frame the running animations and particle
// systems advance by the frame's scaled time; each OnGUI pass starts a fresh GUI record; a reset forgets the statics.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class MediaLoop
	{
		[ModuleInitializer]
		internal static void Register()
		{
			Engine.onBeginGUI += GUI.BeginFrame;
			Engine.onFrameEnd += Tick;
			Engine.onReset += Reset;
		}

		static void Tick()
		{
			float dt = Time.deltaTime;
			foreach (Animation a in Engine.Live<Animation>())
				if (a.running)
					a.Tick(dt);
			foreach (ParticleSystem p in Engine.Live<ParticleSystem>())
				if (p.running)
					p.Tick(dt);
		}

		static void Reset()
		{
			GUI.BeginFrame();
			RenderTexture.active = null;
		}
	}
}
