using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;

// The start's makers for its scenes and prefabs: nodes, components with the values Unity's serializer gives them
// (empty arrays and lists, new serializable classes), blank children bound to fields by name, texts, clips, sounds,
// animations, bodies and prefabs.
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

	// a new object holding a T as AddComponent leaves it (the menu scenes set their objects' fields themselves)
	public static T Add<T>(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f) where T : Component
	{
		return Node(name, parent, x, y, z).AddComponent<T>();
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
		if (r != null) { r.sharedMaterial = Mat(g.name); }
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

	// binds the fields named in spec ("a b[3] c[1-2]": one, an array of 3, an array indexed 1..2 (a player id) with [0]
	// left empty; instance or static) to new blank children of parent (the component's own by default), or clips,
	// materials and plain values; a menu's children stand 0.5 apart downwards and a Renderer field gets a plain Renderer
	public static void Bind(Component c, string spec, bool menu = false, Transform parent = null)
	{
		parent = parent ?? c.transform;
		foreach (string token in spec.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) {
			int at = token.IndexOf('[');
			string name = at < 0 ? token : token.Substring(0, at);
			FieldInfo f = c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (f == null) { throw new ArgumentException(c.GetType().Name + " has no field " + name); }
			if (at < 0) {
				f.SetValue(c, Make(f.FieldType, name, parent, 0, menu));
				continue;
			}
			Type et = f.FieldType.GetElementType();
			string[] range = token.Substring(at + 1, token.Length - at - 2).Split('-');
			int from = range.Length > 1 ? int.Parse(range[0]) : 0;
			Array a = Array.CreateInstance(et, int.Parse(range[range.Length - 1]) + (range.Length > 1 ? 1 : 0));
			for (int i = from; i < a.Length; i++) { a.SetValue(Make(et, name + i, parent, i, menu), i); }
			f.SetValue(c, a);
		}
	}

	static object Make(Type t, string name, Transform parent, int i, bool menu)
	{
		if (t == typeof(AudioClip)) { return Clip(name); }
		if (t == typeof(AnimationClip)) { return new AnimationClip { name = name, length = 1f }; }
		if (t == typeof(Material)) { return Mat(name); }
		if (t.IsValueType) { return Activator.CreateInstance(t); }
		GameObject g = Node(name, parent, 0f, menu ? -0.5f * i : 0f);
		if (t == typeof(GameObject)) { return g; }
		if (t == typeof(Transform)) { return g.transform; }
		if (t == typeof(Renderer) && !menu) { t = typeof(MeshRenderer); }
		if (t == typeof(Collider)) { t = typeof(SphereCollider); }
		return Add(g, t);
	}

	// every null public AudioClip and Material field of c gets a blank one named after the field
	public static void Blanks(object c, float clipLength = 1f)
	{
		foreach (FieldInfo f in c.GetType().GetFields()) {
			if (f.GetValue(c) == null && (f.FieldType == typeof(AudioClip) || f.FieldType == typeof(Material))) {
				f.SetValue(c, f.FieldType == typeof(AudioClip) ? Clip(f.Name, clipLength) : Mat(f.Name));
			}
		}
	}

	public static TextMesh Label(string name, Transform parent, float y = 0f, string text = "")
	{
		TextMesh t = Add<TextMesh>(name, parent, 0f, y);
		t.text = text;
		return t;
	}

	// one label a line, 0.5 apart downwards, named name0, name1...
	public static TextMesh[] Labels(string name, Transform parent, params string[] texts)
	{
		TextMesh[] list = new TextMesh[texts.Length];
		for (int i = 0; i < texts.Length; i++) { list[i] = Label(name + i, parent, -0.5f * i, texts[i]); }
		return list;
	}

	public static Material Mat(string name)
	{
		return new Material((Shader)null) { name = name };
	}

	public static AudioClip Clip(string name, float length = 1f)
	{
		return new AudioClip { name = name, length = length };
	}

	public static AudioClip[] Clips(string name, int n, float length = 1f)
	{
		AudioClip[] list = new AudioClip[n];
		for (int i = 0; i < n; i++) { list[i] = Clip(name + i, length); }
		return list;
	}

	// an AudioSource with a blank clip, sent to the mixer group given
	public static AudioSource Sound(GameObject g, string clip, float length = 1f, AudioMixerGroup group = null)
	{
		AudioSource a = Add<AudioSource>(g);
		a.clip = Clip(clip, length);
		a.outputAudioMixerGroup = group;
		return a;
	}

	// a clip the Animation plays by name
	public static AnimationClip Anim(Animation a, string name, float length = 1f)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		a.AddClip(clip, name);
		return clip;
	}

	// a legacy Animation with clips of one length, the first its default clip
	public static Animation Anim(GameObject g, float length, params string[] clips)
	{
		Animation a = g.AddComponent<Animation>();
		a.playAutomatically = false;
		foreach (string c in clips) { Anim(a, c, length); }
		a.clip = a.GetClip(clips[0]);
		return a;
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

	// a prefab asset (not in the scene) named name, made by setup
	public static GameObject Prefab(string name, Action<GameObject> setup)
	{
		Engine.RegisterResource("start/" + name, () => {
			GameObject g = new GameObject(name);
			setup(g);
			return g;
		});
		return Load("start/" + name);
	}
}
