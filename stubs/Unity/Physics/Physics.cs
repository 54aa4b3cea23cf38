// Stand-in for UnityEngine.Physics, RaycastHit, Collision, ContactPoint and QueryTriggerInteraction (Unity engine,
// absent here). Each fixed step: bodies move, joints hold, nav agents walk, then overlapping colliders give
// OnTrigger*/OnCollision* by Unity's rules and a dynamic body is pushed out of what it hits (losing its speed into it,
// with Unity's default friction). Raycast and OverlapSphere test the shapes.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum QueryTriggerInteraction
	{
		UseGlobal = 0,
		Ignore = 1,
		Collide = 2
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public struct ContactPoint
	{
		internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
		{
			this.point = point;
			this.normal = normal;
			this.thisCollider = thisCollider;
			this.otherCollider = otherCollider;
		}

		public Vector3 point { get; }
		public Vector3 normal { get; }
		public Collider thisCollider { get; }
		public Collider otherCollider { get; }
	}

	public class Collision
	{
		internal Collision(Collider collider, Rigidbody rigidbody, Vector3 relativeVelocity, ContactPoint[] contacts)
		{
			this.collider = collider;
			this.rigidbody = rigidbody;
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts;
		}

		public Collider collider { get; }
		public Rigidbody rigidbody { get; }
		public Vector3 relativeVelocity { get; }
		public ContactPoint[] contacts { get; }
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		const float Friction = 0.6f;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static readonly int[] ignoredLayers = new int[32];
		static Dictionary<(int, int, bool), Touch> touching = new Dictionary<(int, int, bool), Touch>();

		sealed class Touch
		{
			public Collider a, b;
			public Rigidbody ra, rb;
			public Vector3 point, normal, va, vb;
		}

		[ModuleInitializer]
		internal static void Hook()
		{
			Engine.onFixedStep += Simulate;
			Engine.onReset += () =>
			{
				gravity = new Vector3(0f, -9.81f, 0f);
				System.Array.Clear(ignoredLayers);
				touching.Clear();
			};
		}

		/// <summary>
		/// Unlike Unity, whose IgnoreLayerCollision takes a third ignore argument that can turn a
		/// pair back on, this stub only sets the bits, so an ignored pair stays ignored until the
		/// engine resets.
		/// </summary>
		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			ignoredLayers[layer1] |= 1 << layer2;
			ignoredLayers[layer2] |= 1 << layer1;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero)
				return false;
			bool found = false;
			foreach (PhysicsShape s in Shapes(layerMask, queryTriggerInteraction))
			{
				float t;
				if (s.Ray(origin, dir, out t) && t <= maxDistance && (!found || t < hitInfo.distance))
				{
					hitInfo = new RaycastHit { point = origin + dir * t, normal = s.Normal(origin + dir * t), distance = t, collider = s.collider };
					found = true;
				}
			}
			return found;
		}

		/// <summary>
		/// This stub takes no QueryTriggerInteraction argument, unlike Unity's OverlapSphere, so
		/// trigger colliders are always included here.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (PhysicsShape s in Shapes(layerMask, QueryTriggerInteraction.UseGlobal))
				if (s.Distance(position) <= radius)
					found.Add(s.collider);
			return found.ToArray();
		}

		static IEnumerable<PhysicsShape> Shapes(int layerMask, QueryTriggerInteraction q, bool keep = false)
		{
			PhysicsShape s = null;
			foreach (Collider c in Engine.Live<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && q == QueryTriggerInteraction.Ignore) || !c.gameObject.activeInHierarchy)
					continue;
				if (keep || s == null)
					s = new PhysicsShape();
				s.collider = c;
				c.Fill(s);
				yield return s;
			}
		}

		static bool Dynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }
		static Vector3 Velocity(Rigidbody rb) { return Dynamic(rb) ? rb.velocity : Vector3.zero; }

		static void Simulate(float dt)
		{
			foreach (Rigidbody rb in Engine.Live<Rigidbody>())
				if (rb.gameObject.activeInHierarchy)
					rb.Step(dt);
			HashSet<(Rigidbody, Rigidbody)> joined = new HashSet<(Rigidbody, Rigidbody)>();
			foreach (Joint j in Engine.Live<Joint>())
			{
				if (!j.gameObject.activeInHierarchy)
					continue;
				j.Hold();
				Rigidbody body = j.GetComponent<Rigidbody>();
				if (body == null || j.connectedBody == null)
					continue;
				joined.Add((body, j.connectedBody));
				joined.Add((j.connectedBody, body));
			}
			foreach (NavMeshAgent agent in Engine.Live<NavMeshAgent>())
				if (agent.isOnNavMesh)
					agent.Step(dt);
			Collide(joined);
		}

		static void Collide(HashSet<(Rigidbody, Rigidbody)> joined)
		{
			List<PhysicsShape> shapes = new List<PhysicsShape>(Shapes(AllLayers, QueryTriggerInteraction.Collide, true));
			Dictionary<Rigidbody, List<PhysicsShape>> parts = new Dictionary<Rigidbody, List<PhysicsShape>>();
			foreach (PhysicsShape s in shapes)
			{
				s.body = s.collider.attachedRigidbody;
				if (s.body == null)
					continue;
				List<PhysicsShape> l;
				if (!parts.TryGetValue(s.body, out l))
					parts[s.body] = l = new List<PhysicsShape>();
				l.Add(s);
			}
			shapes.Sort((x, y) => x.min.x.CompareTo(y.min.x));
			Dictionary<(int, int, bool), Touch> now = new Dictionary<(int, int, bool), Touch>();
			for (int i = 0; i < shapes.Count; i++)
			{
				for (int k = i + 1; k < shapes.Count && shapes[k].min.x <= shapes[i].max.x; k++)
				{
					PhysicsShape a = shapes[i], b = shapes[k];
					if (a.body == b.body || !a.Touches(b) || joined.Contains((a.body, b.body))
						|| (ignoredLayers[a.collider.gameObject.layer] & (1 << b.collider.gameObject.layer)) != 0)
						continue;
					bool trigger = a.collider.isTrigger || b.collider.isTrigger;
					if (!trigger && !Dynamic(a.body) && !Dynamic(b.body))
						continue;
					if (a.collider.GetInstanceID() > b.collider.GetInstanceID())
					{
						a = shapes[k];
						b = shapes[i];
					}
					Vector3 n, p;
					float depth;
					if (!a.Contact(b, out n, out depth, out p))
						continue;
					now[(a.collider.GetInstanceID(), b.collider.GetInstanceID(), trigger)] = new Touch
					{
						a = a.collider, b = b.collider, ra = a.body, rb = b.body,
						point = p, normal = n, va = Velocity(a.body), vb = Velocity(b.body)
					};
					if (!trigger)
						Resolve(a, b, n, depth, parts);
				}
			}
			Dictionary<(int, int, bool), Touch> before = touching;
			touching = now;
			foreach (KeyValuePair<(int, int, bool), Touch> t in now)
				Dispatch(t.Value, t.Key.Item3, before.ContainsKey(t.Key) ? "Stay" : "Enter");
			foreach (KeyValuePair<(int, int, bool), Touch> t in before)
				if (!now.ContainsKey(t.Key))
					Dispatch(t.Value, t.Key.Item3, "Exit");
		}

		static void Resolve(PhysicsShape a, PhysicsShape b, Vector3 n, float depth, Dictionary<Rigidbody, List<PhysicsShape>> parts)
		{
			Rigidbody ra = Dynamic(a.body) ? a.body : null, rb = Dynamic(b.body) ? b.body : null;
			float ia = ra != null ? 1f / ra.mass : 0f, ib = rb != null ? 1f / rb.mass : 0f, sum = ia + ib;
			Vector3 rel = Velocity(a.body) - Velocity(b.body), change = Vector3.zero;
			float vn = Vector3.Dot(rel, n);
			if (vn < 0f)
			{
				Vector3 slide = rel - n * vn;
				change = -n * vn - Vector3.ClampMagnitude(slide, -vn * Friction);
			}
			if (ra != null)
			{
				Push(ra, n * (depth * ia / sum), parts);
				ra.velocity += ra.Frozen(change * (ia / sum), 0);
			}
			if (rb != null)
			{
				Push(rb, n * (-depth * ib / sum), parts);
				rb.velocity -= rb.Frozen(change * (ib / sum), 0);
			}
		}

		static void Push(Rigidbody body, Vector3 d, Dictionary<Rigidbody, List<PhysicsShape>> parts)
		{
			d = body.Frozen(d, 0);
			body.transform.position += d;
			foreach (PhysicsShape s in parts[body])
				s.Shift(d);
		}

		static void Dispatch(Touch t, bool trigger, string phase)
		{
			if (trigger)
			{
				Send(t.a, t.ra, "OnTrigger" + phase, t.b);
				Send(t.b, t.rb, "OnTrigger" + phase, t.a);
				return;
			}
			bool exit = phase == "Exit";
			Send(t.a, t.ra, "OnCollision" + phase, new Collision(t.b, t.rb, t.vb - t.va,
				exit ? new ContactPoint[0] : new[] { new ContactPoint(t.point, t.normal, t.a, t.b) }));
			Send(t.b, t.rb, "OnCollision" + phase, new Collision(t.a, t.ra, t.va - t.vb,
				exit ? new ContactPoint[0] : new[] { new ContactPoint(t.point, -t.normal, t.b, t.a) }));
		}

		static void Send(Collider self, Rigidbody body, string message, object arg)
		{
			if (self == null)
				return;
			GameObject go = self.gameObject;
			if (go.activeInHierarchy)
				go.SendMessageInternal(message, arg);
			if (body != null && body.gameObject != go && body.gameObject.activeInHierarchy)
				body.gameObject.SendMessageInternal(message, arg);
		}
	}
}
