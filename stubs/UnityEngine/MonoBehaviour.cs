// Stand-in for Unity's engine (UnityEngine.MonoBehaviour): Invoke, InvokeRepeating and coroutines,
// driven by the frame loop in PlayerLoop.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<PlayerLoop.Invocation> invocations = new List<PlayerLoop.Invocation>();

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public void Invoke(string methodName, float time)
		{
			invocations.Add(new PlayerLoop.Invocation { method = methodName, due = Time.time + time, rate = -1 });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invocations.Add(new PlayerLoop.Invocation { method = methodName, due = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke()
		{
			invocations.Clear();
		}

		public void CancelInvoke(string methodName)
		{
			invocations.RemoveAll(i => i.method == methodName);
		}

		public bool IsInvoking()
		{
			return invocations.Count > 0;
		}

		public bool IsInvoking(string methodName)
		{
			return invocations.Any(i => i.method == methodName);
		}

		/// <summary>Runs the routine at once up to its first yield, as Unity does.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			object result = Messages.Call(this, methodName, value);
			if (result is IEnumerator routine)
			{
				var co = StartCoroutine(routine);
				co.methodName = methodName;
				return co;
			}
			return null;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in coroutines.Where(c => c.methodName == methodName).ToList())
				co.Stop();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in coroutines.Where(c => c.Runs(routine)).ToList())
				co.Stop();
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
				co.Stop();
		}
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>A running routine: resumed by the frame loop when what it waits for is done.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingFor;
		float resumeAt;
		internal string methodName;
		internal bool finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Runs(IEnumerator routine)
		{
			return stack.Contains(routine);
		}

		internal void Stop()
		{
			finished = true;
			owner.coroutines.Remove(this);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (waitingFor is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame)
				return false;
			switch (waitingFor)
			{
				case null: return true;
				case WaitForSeconds _: return Time.time >= resumeAt;
				case Coroutine co: return co.finished;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				// Any other yielded object, WaitForFixedUpdate included, counts as done at the
				// next check; Unity resumes after WaitForFixedUpdate only once the next physics
				// step has run.
				default: return true;
			}
		}

		/// <summary>Runs the routine to its next yield.</summary>
		internal void Step()
		{
			while (!finished)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0)
					{
						Stop();
						return;
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				waitingFor = current;
				if (current is WaitForSeconds wait)
					resumeAt = Time.time + wait.seconds;
				return;
			}
		}
	}
}
