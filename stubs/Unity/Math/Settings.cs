// Stand-in for UnityEngine.QualitySettings and UnityEngine.RenderSettings (Unity engine, absent here): they keep what
// is set; nothing is rendered.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int masterTextureLimit { get; set; }
		public static int vSyncCount { get; set; } = 1;
		public static int antiAliasing { get; set; }
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
	}
}
