// Stand-in for UnityEngine.Bounds (Unity engine, absent here): an axis-aligned box given by centre and extents.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
	}
}
