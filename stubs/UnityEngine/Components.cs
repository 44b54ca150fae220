// Stand-in for Unity's engine (UnityEngine): Renderer, Animation, ParticleSystem, Camera, Shader and LayerMask.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_enabled = true;
		public bool enabled { get => m_enabled; set => m_enabled = value; }
		internal override bool Enabled => m_enabled;
	}
	public class MeshRenderer : Renderer { }

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() => Play("");
		public bool Play(string animation) { isPlaying = true; return true; }
		public void Stop() => isPlaying = false;
	}

	public class ParticleSystem : Component
	{
		public float startLifetime = 5;
		public int particleCount { get; private set; }
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Clear() => particleCount = 0;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public bool orthographic = true;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			float aspect = (float)pixelWidth / pixelHeight;
			return new Vector3(c.x + (p.x / pixelWidth * 2 - 1) * orthographicSize * aspect, c.y + (p.y / pixelHeight * 2 - 1) * orthographicSize, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			float aspect = (float)pixelWidth / pixelHeight;
			return new Vector3(((p.x - c.x) / (orthographicSize * aspect) + 1) / 2 * pixelWidth, ((p.y - c.y) / orthographicSize + 1) / 2 * pixelHeight, p.z - c.z);
		}
	}

	public static class Shader
	{
		public static void WarmupAllShaders() { }
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
			{ ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5, ["Player"] = 8, ["Enemy"] = 9 };
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out var l) ? l : -1;
		public static string LayerToName(int layer) => layers.FirstOrDefault(p => p.Value == layer).Key ?? "";
		public static int GetMask(params string[] names) => names.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
	}
}
