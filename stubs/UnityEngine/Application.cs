// Stand-in for Unity's engine (UnityEngine): Time, Input, Application, Screen, SystemInfo, Debug and
// their enums.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23 }
	public enum KeyCode { Escape = 27 }

	public static class Time
	{
		internal static bool inFixed;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// Unity measures real frame time; here every frame is one sixtieth of a second, scaled by
		/// timeScale.
		/// </summary>
		public static float deltaTime => inFixed ? fixedDeltaTime : World.FrameLength * timeScale;
		public static float time => (float)World.time;
		public static float realtimeSinceStartup => (float)World.unscaledTime;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();
		internal static readonly HashSet<int> held = new HashSet<int>(), down = new HashSet<int>(), downNext = new HashSet<int>();
		public static bool multiTouchEnabled = true;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetMouseButton(int button) => held.Contains(button);
		public static bool GetMouseButtonDown(int button) => down.Contains(button);
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Screen
	{
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static int width = 1920, height = 1080;
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	// The device's id: here a hash of the machine and user names, the same on every run.
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(
			System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static RuntimePlatform platform => Host.Platform;
		public static NetworkReachability internetReachability => Host.Reachability;
		public static SystemLanguage systemLanguage => Host.Language;
		public static string dataPath => World.folder ?? AppContext.BaseDirectory;
		public static void LoadLevel(string name) => World.Load(name, false);
		public static void LoadLevelAdditive(string name) => World.Load(name, true);
		public static AsyncOperation LoadLevelAdditiveAsync(string name) => World.Load(name, true);
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
		/// <summary>
		/// Unity closes the player; here Quit only sets Host.QuitRequested and logs.
		/// </summary>
		public static void Quit() { Host.QuitRequested = true; Debug.Log("Application.Quit"); }
	}

	public static class Debug
	{
		public static void Log(object message) => Write(message, "");
		public static void LogWarning(object message) => Write(message, "Warning: ");
		public static void LogError(object message) => Write(message, "Error: ");
		static void Write(object message, string level)
		{
			var s = message?.ToString() ?? "Null";
			Host.Logs.Add(s);
			Console.WriteLine(level + s);
		}
		/// <summary>
		/// Unity draws these lines in the Scene view; here they do nothing.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0, bool depthTest = true) { }
		/// <summary>
		/// Unity pauses the editor here; this stub only logs.
		/// </summary>
		public static void Break() => Write("Debug.Break", "");
	}
}
