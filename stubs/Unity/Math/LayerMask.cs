// Stand-in for UnityEngine.LayerMask (Unity engine, absent here): a bit mask of layers, convertible to and from int.
namespace UnityEngine
{
	[System.Serializable]
	public struct LayerMask
	{
		int mask;

		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { mask = intVal }; }
	}
}
