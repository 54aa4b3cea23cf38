// Stand-in for UnityEngine.Camera (Unity engine, absent here): a 60-degree perspective camera filling the screen that
// converts between world and viewport points with perspective maths from its transform and the screen size; nothing is
// rendered.
namespace UnityEngine
{
	public enum RenderingPath { Forward = 1, DeferredLighting = 2 }

	public class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f;

		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Live<Camera>())
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		public RenderingPath actualRenderingPath { get { return RenderingPath.Forward; } }

		// Half the view's extent at distance z along the camera's forward axis.
		static Vector2 HalfExtent(float z)
		{
			float h = z * Mathf.Tan(30f * Mathf.Deg2Rad), width = Screen.width, height = Screen.height;
			return new Vector2(h * (height > 0f ? width / height : 1f), h);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 e = HalfExtent(local.z);
			return new Vector3(0.5f + 0.5f * local.x / e.x, 0.5f + 0.5f * local.y / e.y, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 e = HalfExtent(position.z);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * e.x, (position.y - 0.5f) * 2f * e.y, position.z);
			return transform.position + transform.rotation * local;
		}
	}
}
