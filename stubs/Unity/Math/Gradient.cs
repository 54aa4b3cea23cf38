// Stand-in for UnityEngine.Gradient (Unity engine, absent here): the game only holds one in a field; nothing reads its keys.
using System;

namespace UnityEngine
{
	[Serializable]
	public class Gradient { }
}
