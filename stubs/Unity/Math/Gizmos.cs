// Stand-in for UnityEngine.Gizmos (Unity engine, absent here): editor scene-view drawing, which a built player never shows.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
