// Small helpers for the start's scene builders: blank objects, texts, sounds, clips, prefabs and inspector fields.
using System;
using System.Reflection;
using UnityEngine;

public static class Build
{
	public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f, string tag = null, int layer = 0)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, z);
		g.tag = tag ?? g.tag;
		g.layer = layer;
		return g;
	}

	public static T Add<T>(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f) where T : Component
	{
		return Obj(name, parent, x, y, z).AddComponent<T>();
	}

	public static TextMesh Label(string name, Transform parent, float y = 0f, string text = "")
	{
		TextMesh t = Add<TextMesh>(name, parent, 0f, y);
		t.text = text;
		return t;
	}

	// One label a line, 0.5 apart downwards, named name0, name1...
	public static TextMesh[] Labels(string name, Transform parent, params string[] texts)
	{
		TextMesh[] list = new TextMesh[texts.Length];
		for (int i = 0; i < texts.Length; i++)
			list[i] = Label(name + i, parent, -0.5f * i, texts[i]);
		return list;
	}

	public static AudioClip Clip(string name, float length = 1f) { return new AudioClip { name = name, length = length }; }

	public static AudioClip[] Clips(string name, int n, float length = 1f)
	{
		AudioClip[] list = new AudioClip[n];
		for (int i = 0; i < n; i++)
			list[i] = Clip(name + i, length);
		return list;
	}

	public static Material Mat(string name) { return new Material((Shader)null) { name = name }; }

	public static AudioSource Audio(GameObject g)
	{
		AudioSource a = g.AddComponent<AudioSource>();
		a.playOnAwake = false;
		return a;
	}

	// Legacy animation with clips of one length; the first is the default clip.
	public static Animation Anim(GameObject g, float length, params string[] clips)
	{
		Animation a = g.AddComponent<Animation>();
		a.playAutomatically = false;
		foreach (string c in clips)
			a.AddClip(new AnimationClip { name = c, length = length }, c);
		a.clip = a.GetClip(clips[0]);
		return a;
	}

	// A prefab asset (not in the scene) named name, made by setup.
	public static GameObject Prefab(string name, Action<GameObject> setup)
	{
		Engine.RegisterResource("start/" + name, () =>
		{
			GameObject g = new GameObject(name);
			setup(g);
			return g;
		});
		return Resources.Load<GameObject>("start/" + name);
	}

	// Sets the named fields of c to new blank objects under parent: "name" for one, "name[n]" for an array of n, "name[1-2]"
	// for an array indexed 1..2 (a player id) with [0] left empty. Elements are GameObjects, Transforms, components,
	// Materials, AudioClips or plain values. Instance or static, public or not.
	public static void Fill(object c, Transform parent, params string[] fields)
	{
		foreach (string spec in fields)
		{
			int at = spec.IndexOf('[');
			string name = at < 0 ? spec : spec.Substring(0, at);
			FieldInfo f = c.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
			if (at < 0)
			{
				f.SetValue(c, Make(f.FieldType, name, parent, 0));
				continue;
			}
			Type t = f.FieldType.GetElementType();
			string[] range = spec.Substring(at + 1, spec.Length - at - 2).Split('-');
			int from = range.Length > 1 ? int.Parse(range[0]) : 0;
			Array list = Array.CreateInstance(t, int.Parse(range[range.Length - 1]) + (range.Length > 1 ? 1 : 0));
			for (int i = from; i < list.Length; i++)
				list.SetValue(Make(t, name + i, parent, i), i);
			f.SetValue(c, list);
		}
	}

	// Every null public AudioClip and Material field of c gets a blank one named after the field.
	public static void Blanks(object c, float clipLength = 1f)
	{
		foreach (FieldInfo f in c.GetType().GetFields())
			if (f.GetValue(c) == null && (f.FieldType == typeof(AudioClip) || f.FieldType == typeof(Material)))
				f.SetValue(c, f.FieldType == typeof(AudioClip) ? Clip(f.Name, clipLength) : Mat(f.Name));
	}

	static object Make(Type t, string name, Transform parent, int i)
	{
		if (t == typeof(Material))
			return Mat(name);
		if (t == typeof(AudioClip))
			return Clip(name);
		if (t.IsValueType)
			return Activator.CreateInstance(t);
		GameObject g = Obj(name, parent, 0f, -0.5f * i);
		if (t == typeof(GameObject))
			return g;
		if (t == typeof(Transform))
			return g.transform;
		Component c = g.AddComponent(t);
		if (c is Renderer r)
			r.sharedMaterial = Mat(name);
		if (c is AudioSource a)
			a.playOnAwake = false;
		return c;
	}
}
