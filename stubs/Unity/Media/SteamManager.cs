// Stand-in for the game's SteamManager (Steamworks.NET wrapper, global namespace): the Steam client is absent, so it is
// never Initialized, and its leaderboard and cloud calls do nothing.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	static SteamManager s_instance;

	public static bool Initialized { get { return false; } }

	public static SteamManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("SteamManager");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<SteamManager>();
			}
			return s_instance;
		}
	}

	public void SendScore(int leaderboard, int score) { }

	public bool CloudExists(string fileName) { return false; }

	public void CloudWrite(string fileName, string key, string data) { }
}
