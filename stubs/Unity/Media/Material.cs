// Stand-in for UnityEngine.Material, Shader, Texture, RenderTexture and Graphics (Unity engine, absent here):
// materials keep the properties set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();

		/// <summary>
		/// The shader is ignored, so a new material has no properties until they are set; unset
		/// colors read white and floats 0.
		/// </summary>
		public Material(Shader shader) { }

		public Material(Material source)
		{
			name = source.name;
			props = new Dictionary<string, object>(source.props);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get { return Get("_MainTex_ST.offset", Vector2.zero); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_ST.scale", Vector2.one); } }

		T Get<T>(string key, T fallback) { return props.TryGetValue(key, out object v) ? (T)v : fallback; }

		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetFloat(string name, float value) { props[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetTextureOffset(string name, Vector2 value) { props[name + "_ST.offset"] = value; }
	}

	public class Shader : Object { }

	public class Texture : Object { }

	public enum RenderTextureFormat { ARGB32 = 0 }

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTextureFormat format;
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
	}
}
