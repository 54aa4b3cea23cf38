// Stand-in for UnityEngine.Transform and UnityEngine.Space (Unity engine, absent here): the hierarchy and the local and
// world position, rotation and scale of a GameObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get { return parentT; } set { SetParent(value); } }

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			if (ReferenceEquals(parent, parentT))
				return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Engine.ChangeActive(gameObject, () =>
			{
				parentT?.children.Remove(this);
				parentT = parent;
				parent?.children.Add(this);
				if (!worldPositionStays)
					return;
				position = pos;
				rotation = rot;
				localScale = parent is null ? scale : Divide(scale, parent.lossyScale);
			});
		}

		public Transform root { get { return parentT is null ? this : parentT.root; } }
		/// <summary>
		/// Enumerates a copy of the child list taken when the loop starts, so reparenting children
		/// inside a foreach neither skips nor repeats any here, unlike Unity, whose enumerator
		/// reads the live child list by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 position
		{
			get { return parentT is null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT is null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT is null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 lossyScale { get { return parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, position);
			return parentT is null ? p : parentT.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			if (!(parentT is null))
				position = parentT.InverseTransformPoint(position);
			return Divide(Quaternion.Inverse(localRotation) * (position - localPosition), localScale);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero)
				rotation = Quaternion.LookRotation(d, worldUp);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self)
				localRotation = localRotation * q;
			else
				rotation = q * rotation;
		}

		public void Translate(Vector3 translation) { position += TransformDirection(translation); }
	}
}
