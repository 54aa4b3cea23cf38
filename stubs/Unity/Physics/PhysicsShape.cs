// Part of the stand-in for Unity's physics (Unity engine, absent here): a collider's shape in world space, either an
// oriented box or a capsule (a sphere is a capsule of zero length), with the overlap and ray tests between them.
namespace UnityEngine
{
	internal sealed class PhysicsShape
	{
		public Collider collider;
		public Rigidbody body;
		public bool box;
		public Vector3 c, a0, a1, a2, h;
		public Vector3 p0, p1;
		public float r;
		public Vector3 min, max;

		public void SetBox(Vector3 center, Quaternion q, Vector3 half)
		{
			box = true;
			c = center;
			h = half;
			a0 = q * Vector3.right;
			a1 = q * Vector3.up;
			a2 = q * Vector3.forward;
			Vector3 e = new Vector3(Reach(Vector3.right), Reach(Vector3.up), Reach(Vector3.forward));
			min = c - e;
			max = c + e;
		}

		public void SetCapsule(Vector3 from, Vector3 to, float radius)
		{
			box = false;
			p0 = from;
			p1 = to;
			r = radius;
			c = (from + to) * 0.5f;
			Vector3 e = new Vector3(radius, radius, radius);
			min = Vector3.Min(from, to) - e;
			max = Vector3.Max(from, to) + e;
		}

		public void Shift(Vector3 d)
		{
			c += d;
			p0 += d;
			p1 += d;
			min += d;
			max += d;
		}

		float Reach(Vector3 n) { return Mathf.Abs(Vector3.Dot(a0, n)) * h.x + Mathf.Abs(Vector3.Dot(a1, n)) * h.y + Mathf.Abs(Vector3.Dot(a2, n)) * h.z; }

		public bool Touches(PhysicsShape o)
		{
			return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
		}

		Vector3 Local(Vector3 p)
		{
			Vector3 d = p - c;
			return new Vector3(Vector3.Dot(d, a0), Vector3.Dot(d, a1), Vector3.Dot(d, a2));
		}

		Vector3 ClosestOnBox(Vector3 p)
		{
			Vector3 l = Local(p);
			return c + a0 * Mathf.Clamp(l.x, -h.x, h.x) + a1 * Mathf.Clamp(l.y, -h.y, h.y) + a2 * Mathf.Clamp(l.z, -h.z, h.z);
		}

		static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 d = b - a;
			float l = d.sqrMagnitude;
			return l < 1e-10f ? a : a + d * Mathf.Clamp01(Vector3.Dot(p - a, d) / l);
		}

		public float Distance(Vector3 p)
		{
			return box ? (ClosestOnBox(p) - p).magnitude : Mathf.Max(0f, (OnSegment(p0, p1, p) - p).magnitude - r);
		}

		// The outward normal at a point of the surface: from the axis, or of the box's nearest face.
		public Vector3 Normal(Vector3 p)
		{
			if (!box)
				return (p - OnSegment(p0, p1, p)).normalized;
			Vector3 l = Local(p);
			float x = h.x - Mathf.Abs(l.x), y = h.y - Mathf.Abs(l.y), z = h.z - Mathf.Abs(l.z);
			return x <= y && x <= z ? a0 * Mathf.Sign(l.x) : y <= z ? a1 * Mathf.Sign(l.y) : a2 * Mathf.Sign(l.z);
		}

		// Overlap of this shape (A) with o (B): normal points from B toward A.
		public bool Contact(PhysicsShape o, out Vector3 normal, out float depth, out Vector3 point)
		{
			if (box && o.box)
				return BoxBox(o, out normal, out depth, out point);
			if (box)
			{
				bool hit = o.CapsuleBox(this, out normal, out depth, out point);
				normal = -normal;
				return hit;
			}
			if (o.box)
				return CapsuleBox(o, out normal, out depth, out point);
			Vector3 ca, cb;
			SegmentSegment(p0, p1, o.p0, o.p1, out ca, out cb);
			Vector3 d = ca - cb;
			float dist = d.magnitude;
			normal = dist > 1e-6f ? d / dist : Vector3.up;
			depth = r + o.r - dist;
			point = cb + normal * (o.r - depth * 0.5f);
			return depth > 0f;
		}

		bool CapsuleBox(PhysicsShape b, out Vector3 normal, out float depth, out Vector3 point)
		{
			Vector3 p = OnSegment(p0, p1, b.c);
			Vector3 q = b.ClosestOnBox(p);
			for (int i = 0; i < 6; i++)
			{
				p = OnSegment(p0, p1, q);
				q = b.ClosestOnBox(p);
			}
			Vector3 d = p - q;
			float dist = d.magnitude;
			point = q;
			if (dist > 1e-6f)
			{
				normal = d / dist;
				depth = r - dist;
				return depth > 0f;
			}
			Vector3 l = b.Local(p);
			float px = b.h.x - Mathf.Abs(l.x), py = b.h.y - Mathf.Abs(l.y), pz = b.h.z - Mathf.Abs(l.z);
			if (px <= py && px <= pz)
			{
				normal = b.a0 * Mathf.Sign(l.x);
				depth = px + r;
			}
			else if (py <= pz)
			{
				normal = b.a1 * Mathf.Sign(l.y);
				depth = py + r;
			}
			else
			{
				normal = b.a2 * Mathf.Sign(l.z);
				depth = pz + r;
			}
			return true;
		}

		bool BoxBox(PhysicsShape b, out Vector3 normal, out float depth, out Vector3 point)
		{
			Vector3[] axes = { a0, a1, a2, b.a0, b.a1, b.a2 };
			Vector3 t = c - b.c;
			normal = Vector3.up;
			depth = float.MaxValue;
			point = (ClosestOnBox(b.c) + b.ClosestOnBox(c)) * 0.5f;
			for (int i = 0; i < 15; i++)
			{
				Vector3 l = i < 6 ? axes[i] : Vector3.Cross(axes[(i - 6) / 3], axes[3 + (i - 6) % 3]);
				float m = l.magnitude;
				if (m < 1e-4f)
					continue;
				l /= m;
				float dt = Vector3.Dot(t, l);
				float o = Reach(l) + b.Reach(l) - Mathf.Abs(dt);
				if (o <= 0f)
					return false;
				if (o < depth - 1e-4f)
				{
					depth = o;
					normal = dt < 0f ? -l : l;
				}
			}
			return true;
		}

		static void SegmentSegment(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, w = p1 - p2;
			float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, w);
			float s = 0f, t = 0f;
			if (a > 1e-10f || e > 1e-10f)
			{
				if (a <= 1e-10f)
					t = Mathf.Clamp01(f / e);
				else
				{
					float cw = Vector3.Dot(d1, w);
					if (e <= 1e-10f)
						s = Mathf.Clamp01(-cw / a);
					else
					{
						float bd = Vector3.Dot(d1, d2), den = a * e - bd * bd;
						s = den > 1e-10f ? Mathf.Clamp01((bd * f - cw * e) / den) : 0f;
						t = (bd * s + f) / e;
						if (t < 0f)
						{
							t = 0f;
							s = Mathf.Clamp01(-cw / a);
						}
						else if (t > 1f)
						{
							t = 1f;
							s = Mathf.Clamp01((bd - cw) / a);
						}
					}
				}
			}
			c1 = p1 + d1 * s;
			c2 = p2 + d2 * t;
		}

		// A ray (unit dir) entering this shape from outside; a ray that starts inside does not hit it, as in Unity.
		public bool Ray(Vector3 o, Vector3 dir, out float dist)
		{
			dist = float.MaxValue;
			if (box)
			{
				Vector3 lo = Local(o), ld = new Vector3(Vector3.Dot(dir, a0), Vector3.Dot(dir, a1), Vector3.Dot(dir, a2));
				float near = float.MinValue, far = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					if (Mathf.Abs(ld[i]) < 1e-8f)
					{
						if (Mathf.Abs(lo[i]) > h[i])
							return false;
						continue;
					}
					float t1 = (-h[i] - lo[i]) / ld[i], t2 = (h[i] - lo[i]) / ld[i];
					if (t1 > t2)
					{
						float s = t1;
						t1 = t2;
						t2 = s;
					}
					if (t1 > near)
						near = t1;
					far = Mathf.Min(far, t2);
				}
				if (near < 0f || near > far)
					return false;
				dist = near;
				return true;
			}
			if ((OnSegment(p0, p1, o) - o).sqrMagnitude < r * r)
				return false;
			SphereRay(p0, o, dir, ref dist);
			SphereRay(p1, o, dir, ref dist);
			Vector3 axisV = p1 - p0;
			float len = axisV.magnitude;
			if (len > 1e-6f)
			{
				Vector3 ax = axisV / len, m = o - p0;
				Vector3 dp = dir - ax * Vector3.Dot(dir, ax), mp = m - ax * Vector3.Dot(m, ax);
				float A = Vector3.Dot(dp, dp), B = 2f * Vector3.Dot(mp, dp), C = Vector3.Dot(mp, mp) - r * r, disc = B * B - 4f * A * C;
				if (A > 1e-10f && disc >= 0f)
				{
					float t = (-B - Mathf.Sqrt(disc)) / (2f * A);
					float along = Vector3.Dot(m + dir * t, ax);
					if (t >= 0f && t < dist && along >= 0f && along <= len)
						dist = t;
				}
			}
			return dist < float.MaxValue;
		}

		void SphereRay(Vector3 center, Vector3 o, Vector3 dir, ref float dist)
		{
			Vector3 m = o - center;
			float b = Vector3.Dot(m, dir), disc = b * b - (Vector3.Dot(m, m) - r * r);
			if (disc < 0f)
				return;
			float t = -b - Mathf.Sqrt(disc);
			if (t >= 0f && t < dist)
				dist = t;
		}
	}
}
