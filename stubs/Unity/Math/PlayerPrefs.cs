// Stand-in for UnityEngine.PlayerPrefs (Unity engine, absent here): int, float and string values by key, kept in a
// text file (PlayerPrefs.path, by default prefs.txt in Application.persistentDataPath), read on first use, written on
// every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string chosenPath;
		static string loadedFrom;
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static string path
		{
			get { return chosenPath ?? Path.Combine(Application.persistentDataPath, "prefs.txt"); }
			set { chosenPath = value; }
		}

		internal static void Forget() { loadedFrom = null; }

		static Dictionary<string, object> Values()
		{
			string p = path;
			if (loadedFrom == p)
				return values;
			loadedFrom = p;
			values.Clear();
			if (File.Exists(p))
				foreach (string line in File.ReadAllLines(p))
				{
					string[] part = line.Split('\t');
					if (part.Length != 3)
						continue;
					string key = Unescape(part[0]), text = Unescape(part[2]);
					if (part[1] == "i")
						values[key] = int.Parse(text, CultureInfo.InvariantCulture);
					else if (part[1] == "f")
						values[key] = float.Parse(text, CultureInfo.InvariantCulture);
					else
						values[key] = text;
				}
			return values;
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values())
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string text = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : string.Format(CultureInfo.InvariantCulture, "{0}", kv.Value);
				sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(text)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length)
				{
					sb.Append(s[i]);
					continue;
				}
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Every set rewrites the whole file at once, unlike Unity, which keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		static void Set(string key, object value)
		{
			Values()[key] = value;
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values().TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static string GetString(string key)
		{
			return Values().TryGetValue(key, out object v) && v is string s ? s : "";
		}

		public static bool HasKey(string key) { return Values().ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			// Deleting a key also rewrites the file at once here, while Unity waits for Save.
			if (Values().Remove(key))
				Save();
		}
	}
}
