// Stand-in for Unity's engine (UnityEngine): colliders with world bounds, the layer collision matrix
// and the trigger messages between them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool m_enabled = true;
		public bool enabled { get => m_enabled; set { m_enabled = value; if (!value) Triggers.Forget(this); } }
		internal override bool Enabled => m_enabled;
		// Switched off (or its object deactivated), it leaves its contacts without an Exit and
		// enters them anew once back, as in Unity.
		internal override void Switch(bool on) { if (!on) Triggers.Forget(this); }
		internal virtual Vector3 LocalCenter => Vector3.zero;
		internal virtual Vector3 LocalSize => Vector3.zero;
		public Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				var abs = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
				return new Bounds(transform.position + Vector3.Scale(LocalCenter, s), Vector3.Scale(LocalSize, abs));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize => size;
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2;
		internal override Vector3 LocalSize
		{
			get
			{
				float d = radius * 2, h = Math.Max(height, d);
				return new Vector3(d, h, d);
			}
		}
	}

	public static class Physics
	{
		// The project's layer collision matrix: pairs of layers whose colliders never touch.
		internal static HashSet<(int, int)> ignored = new HashSet<(int, int)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) ignored.Add(Pair(layer1, layer2)); else ignored.Remove(Pair(layer1, layer2));
		}

		static (int, int) Pair(int a, int b) => (Math.Min(a, b), Math.Max(a, b));
		internal static bool Touch(GameObject a, GameObject b) => !ignored.Contains(Pair(a.layer, b.layer));
	}

	static class Triggers
	{
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			contacts = new HashSet<(Collider, Collider)>();
			Physics.ignored.Clear();
		}
		internal static void Forget(Collider c) => contacts.RemoveWhere(p => p.Item1 == c || p.Item2 == c);

		// Enter on the first frame two colliders overlap, Stay on each later frame, Exit when they part.
		internal static void Step()
		{
			var live = World.colliders.Where(Alive).ToArray();
			var bounds = live.Select(c => c.bounds).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++)
					if (live[i].gameObject != live[j].gameObject && Physics.Touch(live[i].gameObject, live[j].gameObject) && bounds[i].Intersects(bounds[j]))
					{
						var pair = (live[i], live[j]);
						now.Add(pair);
						Send(pair, contacts.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
					}
			foreach (var pair in contacts)
				if (!now.Contains(pair) && Alive(pair.Item1) && Alive(pair.Item2)) Send(pair, "OnTriggerExit");
			contacts = now;
		}

		static bool Alive(Collider c) => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;

		static void Send((Collider a, Collider b) p, string message)
		{
			if (Alive(p.a) && Alive(p.b)) To(p.a.gameObject, message, p.b);
			if (Alive(p.a) && Alive(p.b)) To(p.b.gameObject, message, p.a);
		}

		static void To(GameObject go, string message, Collider other)
		{
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
				if (!b.destroyed && b.awoken) Messages.Send(b, message, other);
		}
	}
}
