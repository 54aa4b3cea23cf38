// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider and PhysicMaterial (Unity engine,
// absent here): simple shapes placed by their transform's position, rotation and lossy scale, read by Physics.
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				PhysicsShape s = new PhysicsShape();
				Fill(s);
				return new Bounds((s.min + s.max) * 0.5f, s.max - s.min);
			}
		}

		internal abstract void Fill(PhysicsShape s);

		internal static float MaxAbs(float a, float b) { return Mathf.Max(Mathf.Abs(a), Mathf.Abs(b)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		/// <summary>
		/// Box and sphere are centred on the transform's origin here; Unity's BoxCollider and
		/// SphereCollider also take a center offset.
		/// </summary>
		internal override void Fill(PhysicsShape s)
		{
			Vector3 h = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			s.SetBox(transform.TransformPoint(Vector3.zero), transform.rotation, new Vector3(Mathf.Abs(h.x), Mathf.Abs(h.y), Mathf.Abs(h.z)));
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override void Fill(PhysicsShape s)
		{
			Vector3 ls = transform.lossyScale;
			Vector3 c = transform.TransformPoint(Vector3.zero);
			s.SetCapsule(c, c, radius * MaxAbs(ls.x, MaxAbs(ls.y, ls.z)));
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override void Fill(PhysicsShape s)
		{
			Vector3 ls = transform.lossyScale;
			float along = direction == 0 ? Mathf.Abs(ls.x) : direction == 1 ? Mathf.Abs(ls.y) : Mathf.Abs(ls.z);
			float r = radius * (direction == 0 ? MaxAbs(ls.y, ls.z) : direction == 1 ? MaxAbs(ls.x, ls.z) : MaxAbs(ls.x, ls.y));
			Vector3 axis = transform.rotation * (direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward);
			Vector3 half = axis * Mathf.Max(0f, height * along * 0.5f - r);
			Vector3 c = transform.TransformPoint(center);
			s.SetCapsule(c - half, c + half, r);
		}
	}

	public class PhysicMaterial : Object
	{
		public PhysicMaterial(string name) { this.name = name; }
	}
}
