// Stand-in for UnityEngine.Screen and UnityEngine.Resolution (Unity engine, absent here): a 1920x1080 fullscreen
// display whose size and mode keep what SetResolution and fullScreen set, in PlayerPrefs as Unity's player does.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;

		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class Screen
	{
		static readonly Resolution desktop = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

		const string W = "Screenmanager Resolution Width", H = "Screenmanager Resolution Height", F = "Screenmanager Is Fullscreen mode";

		public static int width { get { return PlayerPrefs.GetInt(W, 1920); } }
		public static int height { get { return PlayerPrefs.GetInt(H, 1080); } }
		public static bool fullScreen { get { return PlayerPrefs.GetInt(F, 1) == 1; } set { PlayerPrefs.SetInt(F, value ? 1 : 0); } }
		/// <summary>
		/// Fixed at 96; Unity gives the display's dpi, or 0 if unknown.
		/// </summary>
		public static float dpi { get { return 96f; } }

		public static Resolution[] resolutions
		{
			get
			{
				return new[]
				{
					new Resolution { width = 1024, height = 768, refreshRate = 60 },
					new Resolution { width = 1280, height = 720, refreshRate = 60 },
					new Resolution { width = 1366, height = 768, refreshRate = 60 },
					new Resolution { width = 1600, height = 900, refreshRate = 60 },
					desktop
				};
			}
		}

		public static Resolution currentResolution
		{
			get { return fullScreen ? new Resolution { width = width, height = height, refreshRate = 60 } : desktop; }
		}

		/// <summary>
		/// width and height read the new size at once; Unity switches only when the current frame
		/// ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			PlayerPrefs.SetInt(W, width);
			PlayerPrefs.SetInt(H, height);
			fullScreen = fullscreen;
		}
	}
}
