// Stand-in for UnityEngine.Application (Unity engine, absent here): a built player's host facts. dataPath and
// persistentDataPath are folders the start (or a test) sets; both default to "data" under the working directory.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
		static string persistent = data;

		public static string dataPath
		{
			get { return Directory.CreateDirectory(data).FullName; }
			set { data = value; }
		}

		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(persistent).FullName; }
			set { persistent = value; }
		}

		public static bool isEditor { get { return false; } }

		public static void Quit() { Engine.quitRequested = true; }
	}
}
