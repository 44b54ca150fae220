// Stand-in for Unity's engine (UnityEngine): the host side (world, frame loop, scenes, prefabs, input) that Unity itself runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Host
	{
		public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage Language = SystemLanguage.English;
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static readonly List<string> Logs = new List<string>(), LoadedScenes = new List<string>(), OpenedUrls = new List<string>();
		public static bool QuitRequested;
		public static int Frame => World.frame;

		public static void Reset(string folder)
		{
			// Like quitting: every object in the world gets OnDisable and OnDestroy first.
			foreach (var g in World.objects.Where(g => g.transform.parent == null).ToArray())
				try { World.DestroyNow(g); } catch (Exception e) { Console.WriteLine(e); }
			foreach (var g in World.objects.Concat(World.prefabs.Values))
			{
				g.destroyed = true;
				foreach (var c in g.components) c.destroyed = true;
			}
			World.Clear();
			World.folder = folder;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Input.keysDown.Clear(); Input.keysNext.Clear(); Input.held.Clear(); Input.down.Clear(); Input.downNext.Clear();
			Platform = RuntimePlatform.LinuxPlayer;
			Language = SystemLanguage.English;
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Logs.Clear(); LoadedScenes.Clear(); OpenedUrls.Clear();
			QuitRequested = false;
			PlayerPrefs.Load();
		}

		public static void Build(Action builder) => World.Build(builder);
		public static void RegisterScene(string name, Action builder) => World.scenes[name] = builder;
		public static void RegisterPrefab(string resourcesPath, GameObject root)
		{
			root.transform.Detach();
			root.name = resourcesPath.Substring(resourcesPath.LastIndexOf('/') + 1);
			World.MakeAsset(root);
			World.prefabs[resourcesPath] = root;
		}
		public static void RegisterJava(string javaClassName, Func<string, object[], object> handler) => World.java[javaClassName] = handler;

		public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) World.Step(); }
		public static void Run(float seconds) => Step((int)Math.Round(seconds / World.FrameLength));
		public static bool RunUntil(Func<bool> cond, float maxSeconds)
		{
			for (int i = 0, max = (int)Math.Ceiling(maxSeconds / World.FrameLength); ; i++)
			{
				if (cond()) return true;
				if (i >= max) return false;
				World.Step();
			}
		}

		public static void Press(KeyCode key) => Input.keysNext.Add(key);
		public static void MouseDown(int button) { Input.held.Add(button); Input.downNext.Add(button); }
		public static void MouseUp(int button) => Input.held.Remove(button);
		public static void Seed(int seed) => Random.rng = new System.Random(seed);
		public static void ApplicationPause(bool paused) => World.Each("OnApplicationPause", paused, false);
	}

	static class World
	{
		/// <summary>
		/// Every frame lasts exactly one sixtieth of a second; Application.targetFrameRate is never
		/// read, whereas Unity paces frames by it and by real time.
		/// </summary>
		internal const float FrameLength = 1f / 60f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), toStart = new List<MonoBehaviour>();
		internal static List<Collider> colliders = new List<Collider>();
		internal static List<Component> deferred = new List<Component>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<(Object obj, double t)> destroyQueue = new List<(Object, double)>();
		internal static List<(string name, bool additive, AsyncOperation op)> loads = new List<(string, bool, AsyncOperation)>();
		internal static List<Task> requests = new List<Task>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, Func<string, object[], object>> java = new Dictionary<string, Func<string, object[], object>>();
		internal static string folder;
		internal static int frame, deferDepth;
		internal static bool inStep;
		internal static double time, unscaledTime, fixedAcc;

		internal class Invocation { public MonoBehaviour owner; public string method; public double due; public int frame; }

		internal static void Clear()
		{
			objects = new List<GameObject>();
			behaviours = new List<MonoBehaviour>(); toStart = new List<MonoBehaviour>();
			colliders = new List<Collider>(); deferred = new List<Component>();
			coroutines = new List<Coroutine>(); invokes = new List<Invocation>();
			destroyQueue.Clear(); loads.Clear(); requests.Clear();
			prefabs.Clear(); scenes.Clear(); java.Clear();
			frame = deferDepth = 0;
			inStep = false;
			time = unscaledTime = fixedAcc = 0;
			Triggers.Reset();
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour b) behaviours.Add(b);
			if (c is Collider col) colliders.Add(col);
		}

		internal static void MakeAsset(GameObject g)
		{
			g.isAsset = true;
			objects.Remove(g);
			behaviours.RemoveAll(b => b.gameObject == g); toStart.RemoveAll(b => b.gameObject == g);
			colliders.RemoveAll(c => c.gameObject == g); deferred.RemoveAll(c => c.gameObject == g);
			coroutines.RemoveAll(co => co.owner.gameObject == g); invokes.RemoveAll(i => i.owner.gameObject == g);
			foreach (var ch in g.transform.children) MakeAsset(ch.gameObject);
		}

		// Awake and OnEnable (once active), deferred while a scene or Host.Build is being built.
		internal static void Activate(Component c)
		{
			if (c.destroyed || c.gameObject.isAsset || !c.gameObject.activeInHierarchy) return;
			if (deferDepth > 0) { if (!deferred.Contains(c)) deferred.Add(c); return; }
			if (c is MonoBehaviour b)
			{
				if (!b.awoken)
				{
					b.awoken = true;
					Messages.Send(b, "Awake");
					if (b.destroyed || !b.gameObject.activeInHierarchy) return;
				}
				if (b.m_enabled && !b.on)
				{
					b.on = true;
					Messages.Send(b, "OnEnable");
					if (!b.started && !toStart.Contains(b)) toStart.Add(b);
				}
			}
			else
			{
				c.awoken = true;
				if (c.Enabled && !c.on) { c.on = true; c.Switch(true); }
			}
		}

		internal static void Deactivate(Component c, bool stopCoroutines)
		{
			if (c.on)
			{
				c.on = false;
				if (c is MonoBehaviour b) Messages.Send(b, "OnDisable"); else c.Switch(false);
			}
			if (stopCoroutines && c is MonoBehaviour mb) mb.StopAllCoroutines();
		}

		// g's activeInHierarchy changed to on: tell its components and those of its active children.
		internal static void Propagate(GameObject g, bool on)
		{
			foreach (var c in g.components.ToArray()) if (on) Activate(c); else Deactivate(c, true);
			foreach (var ch in g.transform.children.ToArray()) if (ch.gameObject.activeSelf) Propagate(ch.gameObject, on);
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject g)
			{
				Kill(g);
				g.transform.Detach();
				if (g.isAsset) foreach (var p in prefabs.Where(p => p.Value == g).ToList()) prefabs.Remove(p.Key);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (o is Component c) { KillComponent(c); c.gameObject.components.Remove(c); }
			else o.destroyed = true;
		}

		static void Kill(GameObject g)
		{
			foreach (var c in g.components.ToArray()) KillComponent(c);
			g.destroyed = true;
			foreach (var ch in g.transform.children.ToArray()) Kill(ch.gameObject);
		}

		static void KillComponent(Component c)
		{
			if (c.destroyed) return;
			Deactivate(c, true);
			if (c is MonoBehaviour b && b.awoken) Messages.Send(b, "OnDestroy");
			c.destroyed = true;
			invokes.RemoveAll(i => i.owner == c);
		}

		internal static AsyncOperation Load(string name, bool additive)
		{
			Host.LoadedScenes.Add(name);
			var op = new AsyncOperation();
			if (scenes.ContainsKey(name)) loads.Add((name, additive, op));
			else { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); op.isDone = true; }
			return op;
		}

		internal static void Build(Action builder)
		{
			deferDepth++;
			try { builder(); }
			finally { deferDepth--; }
			while (deferDepth == 0 && deferred.Count > 0)
			{
				var list = deferred.ToArray();
				deferred.Clear();
				foreach (var c in list) Activate(c);
			}
		}

		internal static void Each(string message, object arg = null, bool needStart = true)
		{
			foreach (var b in behaviours.ToArray())
				if (!b.destroyed && b.on && (b.started || !needStart)) Messages.Send(b, message, arg);
		}

		internal static void Step()
		{
			inStep = true;
			try { Frame(); } finally { inStep = false; }
		}

		static void Frame()
		{
			var pending = requests.Where(t => !t.IsCompleted).ToArray();
			// Unity's frame loop does not wait on these; here a frame blocks for up to about 16 ms
			// until some pending task finishes.
			if (pending.Length > 0) Task.WaitAny(pending, (int)(FrameLength * 1000));
			requests.RemoveAll(t => t.IsCompleted);

			Input.keysDown.Clear(); Input.keysDown.UnionWith(Input.keysNext); Input.keysNext.Clear();
			Input.down.Clear(); Input.down.UnionWith(Input.downNext); Input.downNext.Clear();
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);

			while (toStart.Count > 0)
			{
				var b = toStart[0];
				toStart.RemoveAt(0);
				if (b.destroyed || !b.on || b.started) continue;
				b.started = true;
				if (Messages.Send(b, "Start") is IEnumerator e) b.StartCoroutine(e);
			}

			fixedAcc += FrameLength * Time.timeScale;
			while (Time.fixedDeltaTime > 0 && fixedAcc >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAcc -= Time.fixedDeltaTime;
				Time.inFixed = true;
				try { Each("FixedUpdate"); } finally { Time.inFixed = false; }
			}
			Triggers.Step();
			Each("Update");

			foreach (var co in coroutines.ToArray())
				if (!co.done && co.Ready) co.Step();
			coroutines.RemoveAll(co => co.done);
			foreach (var i in invokes.ToArray())
				if (i.frame < frame && time >= i.due - 1e-6 && invokes.Remove(i))
				{
					var m = i.owner.destroyed ? null : Messages.Find(i.owner.GetType(), i.method);
					if (m != null) Messages.Call(i.owner, m);
					else if (!i.owner.destroyed) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				}
			Each("LateUpdate");

			foreach (var d in destroyQueue.Where(d => d.t <= time + 1e-6).ToArray())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
			while (loads.Count > 0)
			{
				var (name, additive, op) = loads[0];
				loads.RemoveAt(0);
				if (!additive)
					foreach (var g in objects.ToArray())
						if (!g.destroyed && g.transform.parent == null && !g.keep) DestroyNow(g);
				// Each scene builder runs in a single step inside Build, so its Awake and OnEnable
				// calls happen after the whole scene exists and before this frame ends.
				Build(scenes[name]);
				op.isDone = true;
			}

			frame++;
			time += FrameLength * Time.timeScale;
			unscaledTime += FrameLength;
		}
	}
}
