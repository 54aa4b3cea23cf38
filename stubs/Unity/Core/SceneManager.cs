// Stand-in for UnityEngine.SceneManagement.SceneManager and Scene (Unity engine, absent here): the scenes are the
// builders the start registered with Engine.RegisterScene, in build order; a load happens at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(int buildIndex, string name)
		{
			this.buildIndex = buildIndex;
			this.name = name;
		}

		public int buildIndex { get; }
		public string name { get; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return Engine.activeScene; }

		public static void LoadScene(string sceneName) { Engine.RequestLoad(Engine.SceneIndex(sceneName), sceneName); }
	}
}
