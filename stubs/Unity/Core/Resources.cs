// Stand-in for UnityEngine.Resources (Unity engine, absent here): the assets the start registered with
// Engine.RegisterResource, built once on first use; other paths give a blank placeholder of the asked type.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance) { return Engine.LoadResource(path, systemTypeInstance); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
	}
}
