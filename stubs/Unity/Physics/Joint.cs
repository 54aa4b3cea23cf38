// Stand-in for UnityEngine.Joint, FixedJoint, ConfigurableJoint and ConfigurableJointMotion (Unity engine, absent
// here): a joint keeps its body at the pose it first had relative to the connected body, while its motions are locked.
namespace UnityEngine
{
	public enum ConfigurableJointMotion
	{
		Locked = 0,
		Limited = 1,
		Free = 2
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;

		Vector3 anchorPos;
		Quaternion anchorRot;
		bool anchored;

		internal virtual bool holdsPosition { get { return true; } }
		internal virtual bool holdsRotation { get { return true; } }

		/// <summary>
		/// Snaps the body's transform and velocities straight to the anchored pose; Unity's physics
		/// solves the joint as a constraint.
		/// </summary>
		internal void Hold()
		{
			Rigidbody body = GetComponent<Rigidbody>();
			if (connectedBody == null || body == null)
				return;
			Transform to = connectedBody.transform;
			Quaternion inv = Quaternion.Inverse(to.rotation);
			if (!anchored)
			{
				anchorPos = inv * (transform.position - to.position);
				anchorRot = inv * transform.rotation;
				anchored = true;
			}
			if (holdsPosition)
			{
				transform.position = to.position + to.rotation * anchorPos;
				body.velocity = connectedBody.velocity;
			}
			if (holdsRotation)
			{
				transform.rotation = to.rotation * anchorRot;
				body.angularVelocity = connectedBody.angularVelocity;
			}
		}
	}

	public class FixedJoint : Joint { }

	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion yMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion zMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularYMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularZMotion = ConfigurableJointMotion.Free;

		internal override bool holdsPosition
		{
			// Limited counts as fully held here, with none of the room to move within a limit that
			// Unity allows.
			get { return xMotion != ConfigurableJointMotion.Free && yMotion != ConfigurableJointMotion.Free && zMotion != ConfigurableJointMotion.Free; }
		}

		internal override bool holdsRotation
		{
			get { return angularXMotion == ConfigurableJointMotion.Locked && angularYMotion == ConfigurableJointMotion.Locked && angularZMotion == ConfigurableJointMotion.Locked; }
		}
	}
}
