// Stand-in for UnityEngine.Rigidbody, ForceMode and RigidbodyConstraints (Unity engine, absent here): a body that
// Physics moves each fixed step by gravity, drag, its velocities and the forces added in each ForceMode; its position
// and rotation are its transform's. Inertia is taken as the mass (a unit-sized body).
namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	/// <summary>
	/// Only the combined masks are declared here. Unity also names each axis, such as
	/// FreezePositionX, and FreezeAll, and Frozen still reads those per-axis bits.
	/// </summary>
	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePosition = 14,
		FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public RigidbodyConstraints constraints;
		public float maxAngularVelocity = 7f;
		/// <summary>
		/// This stub stores the value but never reads it. Physics pushes bodies apart by the full
		/// overlap in one step, where Unity caps that speed.
		/// </summary>
		public float maxDepenetrationVelocity = 1e32f;

		Vector3 accel, dv, angAccel, dw;
		Vector3? moveTo;
		Quaternion? turnTo;
		bool asleep;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		Vector3 worldCenterOfMass { get { return transform.position + transform.rotation * centerOfMass; } }

		public void MovePosition(Vector3 position) { moveTo = position; }
		public void MoveRotation(Quaternion rot) { turnTo = rot; }

		public void Sleep()
		{
			asleep = true;
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}

		public void WakeUp() { asleep = false; }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			asleep = false;
			switch (mode)
			{
				case ForceMode.Force: accel += force / mass; break;
				case ForceMode.Acceleration: accel += force; break;
				case ForceMode.Impulse: dv += force / mass; break;
				default: dv += force; break;
			}
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			asleep = false;
			switch (mode)
			{
				case ForceMode.Force: angAccel += torque / mass; break;
				case ForceMode.Acceleration: angAccel += torque; break;
				case ForceMode.Impulse: dw += torque / mass; break;
				default: dw += torque; break;
			}
		}

		/// <summary>
		/// These take no ForceMode, unlike Unity's, so the force or torque is always applied as
		/// ForceMode.Force.
		/// </summary>
		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
		public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.rotation * torque); }

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f)
		{
			Vector3 com = worldCenterOfMass;
			float dist = (com - explosionPosition).magnitude;
			if (explosionRadius > 0f && dist > explosionRadius)
				return;
			float f = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
			AddForce((com - (explosionPosition - Vector3.up * upwardsModifier)).normalized * f);
		}

		internal Vector3 Frozen(Vector3 v, int shift)
		{
			int c = (int)constraints >> shift;
			return new Vector3((c & 2) != 0 ? 0f : v.x, (c & 4) != 0 ? 0f : v.y, (c & 8) != 0 ? 0f : v.z);
		}

		internal void Step(float dt)
		{
			if (moveTo.HasValue)
				transform.position = moveTo.Value;
			if (turnTo.HasValue)
				transform.rotation = turnTo.Value;
			moveTo = null;
			turnTo = null;
			if (!isKinematic && !asleep)
			{
				velocity += ((useGravity ? Physics.gravity : Vector3.zero) + accel) * dt + dv;
				velocity = Frozen(velocity * Mathf.Clamp01(1f - drag * dt), 0);
				angularVelocity += angAccel * dt + dw;
				angularVelocity = Frozen(Vector3.ClampMagnitude(angularVelocity * Mathf.Clamp01(1f - angularDrag * dt), maxAngularVelocity), 3);
				transform.position += velocity * dt;
				float w = angularVelocity.magnitude;
				if (w > 1e-6f)
					transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
			}
			asleep = false;
			accel = dv = angAccel = dw = Vector3.zero;
		}
	}
}
