// Stand-in for UnityEngine.AnimationCurve and UnityEngine.Keyframe (Unity engine, absent here): a curve of keys
// evaluated by cubic Hermite interpolation with flat tangents between them, clamped before the first and after the last key.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] k;

		public AnimationCurve() { k = new Keyframe[0]; }

		public AnimationCurve(params Keyframe[] keys)
		{
			k = (Keyframe[])keys.Clone();
			Array.Sort(k, (a, b) => a.time.CompareTo(b.time));
		}

		public float Evaluate(float time)
		{
			if (k.Length == 0)
				return 0f;
			if (time <= k[0].time)
				return k[0].value;
			int last = k.Length - 1;
			if (time >= k[last].time)
				return k[last].value;
			int i = 0;
			while (time > k[i + 1].time)
				i++;
			Keyframe a = k[i], b = k[i + 1];
			float t = (time - a.time) / (b.time - a.time);
			float t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (-2f * t3 + 3f * t2) * b.value;
		}
	}
}
