// Stand-in for UnityEngine.Camera (Unity engine, absent here): keeps its settings and converts between world, viewport and
// screen points with perspective (or orthographic) maths from its transform and the screen size; nothing is rendered.
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public int cullingMask = -1;
		public RenderTexture targetTexture;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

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

		public RenderingPath actualRenderingPath { get { return renderingPath == RenderingPath.UsePlayerSettings ? RenderingPath.Forward : renderingPath; } }

		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float aspect { get { Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; } }

		// Half the view's extent at distance z along the camera's forward axis.
		Vector2 HalfExtent(float z)
		{
			float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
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

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return ViewportToWorldPoint(new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z));
		}
	}
}
