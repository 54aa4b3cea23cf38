// Stand-in for UnityEngine's script attributes (Unity engine, absent here): inspector and editor markers the game's
// scripts carry; they change nothing at run time.
using System;

namespace UnityEngine
{
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
