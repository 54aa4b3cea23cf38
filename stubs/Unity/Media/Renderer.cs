// Stand-in for UnityEngine.Renderer and its kin (MeshRenderer, TrailRenderer, LineRenderer) and
// TextMesh (Unity engine, absent here): they keep their values; nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[System.NonSerialized] bool instanced;

		public Material material
		{
			get
			{
				if (!instanced && sharedMaterial != null)
				{
					sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
					instanced = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = false; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }

		public void SetColors(Color start, Color end) { }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}
}
