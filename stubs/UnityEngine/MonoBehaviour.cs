// Stand-in for Unity's engine (UnityEngine): Behaviour, MonoBehaviour, coroutines, Invoke and messages by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		internal override bool Enabled => m_enabled;
		public bool enabled
		{
			get => m_enabled;
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (gameObject == null) return;
				if (value) World.Activate(this); else World.Deactivate(this, false);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) => Run(routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Messages.Find(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Messages.Call(this, m, value) is IEnumerator e ? Run(e, methodName) : null;
		}
		Coroutine Run(IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy || gameObject.isAsset)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine, methodName);
			World.coroutines.Add(co);
			co.Step();
			return co;
		}
		public void StopCoroutine(string methodName) { foreach (var c in World.coroutines) if (c.owner == this && c.method == methodName) c.done = true; }
		public void StopAllCoroutines() { foreach (var c in World.coroutines) if (c.owner == this) c.done = true; }

		public void Invoke(string methodName, float time) => World.invokes.Add(new World.Invocation { owner = this, method = methodName, due = World.time + time, frame = World.inStep ? World.frame : World.frame - 1 });
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string method;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitOn;
		double until;
		int frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method) { this.owner = owner; this.method = method; stack.Push(routine); }

		internal bool Ready => World.frame >= frame && World.time >= until - 1e-6 && waitOn switch
		{
			Coroutine c => c.done,
			AsyncOperation a => a.isDone,
			WWW w => w.isDone,
			_ => true
		};

		// Runs until the next yield that has to wait.
		internal void Step()
		{
			while (!done)
			{
				if (owner.destroyed) { done = true; return; }
				waitOn = null;
				var top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { done = true; Debug.LogError(e.ToString()); return; }
				if (done) return;
				if (!more)
				{
					stack.Pop();
					if (stack.Count > 0) continue;
					done = true;
					foreach (var co in World.coroutines.ToArray()) if (co.waitOn == this && !co.done) co.Step();
					return;
				}
				var y = top.Current;
				if (y is IEnumerator e2) { stack.Push(e2); continue; }
				if (y is Coroutine c && c.done) continue;
				frame = World.inStep ? World.frame + 1 : World.frame;
				until = y is WaitForSeconds w ? World.time + w.seconds : 0;
				waitOn = y;
				return;
			}
		}
	}

	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The most derived declaration of that name with at most one parameter.
		internal static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(Flags).Where(x => x.Name == name && x.GetParameters().Length <= 1)
					.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			return cache[(type, name)] = m;
		}

		internal static object Call(Object target, MethodInfo m, object arg = null)
		{
			try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogError((e.InnerException ?? e).ToString()); }
			catch (ArgumentException e) { Debug.LogError(m.Name + ": " + e.Message); }
			return null;
		}

		internal static object Send(MonoBehaviour b, string name, object arg = null)
		{
			var m = Find(b.GetType(), name);
			return m == null ? null : Call(b, m, arg);
		}
	}
}
