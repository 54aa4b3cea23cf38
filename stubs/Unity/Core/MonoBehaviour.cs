// Stand-in for UnityEngine.MonoBehaviour (Unity engine, absent here): the base of the game's scripts, with coroutines,
// Invoke timers and print.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal int routineCount;

		public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			if (Messages.Pick(Messages.Methods(GetType(), methodName), value, out var m, out object[] args) && Engine.Call(m, this, args) is IEnumerator routine)
				return Scheduler.Start(this, routine, methodName);
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		public void StopCoroutine(string methodName) { Scheduler.Stop(this, c => c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Scheduler.Stop(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Scheduler.Stop(this, c => c == routine); }
		public void StopAllCoroutines() { Scheduler.Stop(this, c => true); }

		public void Invoke(string methodName, float time) { Scheduler.Invoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Scheduler.Invoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Scheduler.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Scheduler.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Scheduler.invokes.Exists(i => !i.dead && ReferenceEquals(i.owner, this) && i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
