using System;
using System.Reflection;
using UnityEngine;

// The start's makers for prefabs and stage objects: nodes, components with the values Unity's serializer gives them
// (empty arrays and lists, new serializable classes), blank children bound to fields by name, clips and bodies.
public static class PrefabKit
{
	public static GameObject Node(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f, string tag = null, int layer = -1)
	{
		GameObject g = new GameObject(name);
		if (parent != null) {
			g.transform.SetParent(parent, false);
			if (layer < 0) { layer = parent.gameObject.layer; }
		}
		g.transform.localPosition = new Vector3(x, y, z);
		if (tag != null) { g.tag = tag; }
		g.layer = Mathf.Max(layer, 0);
		return g;
	}

	public static T Add<T>(GameObject g) where T : Component
	{
		return (T)Add(g, typeof(T));
	}

	public static Component Add(GameObject g, Type type)
	{
		Component c = g.AddComponent(type);
		Serialize(c);
		Renderer r = c as Renderer;
		if (r != null) { r.sharedMaterial = new Material((Shader)null) { name = g.name }; }
		AudioSource a = c as AudioSource;
		if (a != null) { a.playOnAwake = false; }
		return c;
	}

	// what Unity's serializer gives a new component: no null arrays, lists, strings or serializable classes
	public static void Serialize(object o)
	{
		for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
			if (t.Assembly == typeof(GameObject).Assembly) { break; }
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.GetValue(o) != null) { continue; }
				Type ft = f.FieldType;
				if (ft == typeof(string)) {
					f.SetValue(o, "");
				} else if (ft.IsArray && ft.GetArrayRank() == 1 && !ft.GetElementType().IsArray) {
					f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
				} else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) {
					f.SetValue(o, Activator.CreateInstance(ft));
				} else if (ft.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false)) {
					object v = Activator.CreateInstance(ft);
					Serialize(v);
					f.SetValue(o, v);
				}
			}
		}
	}

	// binds the fields named in spec ("a b*3 c") to new blank children of the component's object (or clips)
	public static void Bind(Component c, string spec)
	{
		foreach (string token in spec.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) {
			string[] p = token.Split('*');
			FieldInfo f = c.GetType().GetField(p[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f == null) { throw new ArgumentException(c.GetType().Name + " has no field " + p[0]); }
			if (p.Length == 1 && !f.FieldType.IsArray) {
				f.SetValue(c, Make(f.FieldType, p[0], c.transform));
				continue;
			}
			Type et = f.FieldType.GetElementType();
			Array a = Array.CreateInstance(et, int.Parse(p[1]));
			for (int i = 0; i < a.Length; i++) { a.SetValue(Make(et, p[0] + i, c.transform), i); }
			f.SetValue(c, a);
		}
	}

	static object Make(Type t, string name, Transform parent)
	{
		if (t == typeof(AudioClip)) { return Clip(name); }
		if (t == typeof(AnimationClip)) { return new AnimationClip { name = name, length = 1f }; }
		if (t == typeof(Material)) { return new Material((Shader)null) { name = name }; }
		GameObject g = Node(name, parent);
		if (t == typeof(GameObject)) { return g; }
		if (t == typeof(Transform)) { return g.transform; }
		if (t == typeof(Renderer)) { t = typeof(MeshRenderer); }
		if (t == typeof(Collider)) { t = typeof(SphereCollider); }
		return Add(g, t);
	}

	public static AudioClip Clip(string name, float length = 1f)
	{
		return new AudioClip { name = name, length = length };
	}

	// a clip the Animation plays by name
	public static AnimationClip Anim(Animation a, string name, float length = 1f)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		a.AddClip(clip, name);
		return clip;
	}

	public static Rigidbody Body(GameObject g, bool kinematic, bool gravity = true)
	{
		Rigidbody rb = Add<Rigidbody>(g);
		rb.isKinematic = kinematic;
		rb.useGravity = gravity;
		return rb;
	}

	public static BoxCollider Box(GameObject g, float sx, float sy, float sz, bool trigger = false)
	{
		BoxCollider b = Add<BoxCollider>(g);
		b.size = new Vector3(sx, sy, sz);
		b.isTrigger = trigger;
		return b;
	}

	public static SphereCollider Ball(GameObject g, float radius, bool trigger = false, string material = null)
	{
		SphereCollider s = Add<SphereCollider>(g);
		s.radius = radius;
		s.isTrigger = trigger;
		if (material != null) { s.sharedMaterial = new PhysicMaterial(material); }
		return s;
	}

	// a prefab built once by the Resources registration under this path
	public static GameObject Load(string path)
	{
		return (GameObject)Resources.Load(path, typeof(GameObject));
	}
}
