// Stand-in for UnityEngine.Light and LensFlare (Unity engine, absent here): they keep their values; nothing is lit.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
		public float range = 10f;
	}

	public class LensFlare : Behaviour
	{
		public Color color = Color.white;
	}
}
