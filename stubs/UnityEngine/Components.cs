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

	public class Animation : Behaviour { }

	public class ParticleSystem : Component
	{
		public float startLifetime = 5;
		/// <summary>
		/// Unity removes all live particles; this does nothing.
		/// </summary>
		public void Clear() { }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			float aspect = (float)pixelWidth / pixelHeight;
			return new Vector3(c.x + (p.x / pixelWidth * 2 - 1) * orthographicSize * aspect, c.y + (p.y / pixelHeight * 2 - 1) * orthographicSize, c.z + p.z);
		}
	}

	public static class Shader
	{
		public static void WarmupAllShaders() { }
	}

	public struct LayerMask
	{
		/// <summary>
		/// Unity reads layer names from the project's tag and layer settings; this stub knows only
		/// these three.
		/// </summary>
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { ["Player"] = 8, ["Enemy"] = 9, ["Skill"] = 10 };
		public int value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out var l) ? l : -1;
		public static int GetMask(params string[] names) => names.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
	}
}
