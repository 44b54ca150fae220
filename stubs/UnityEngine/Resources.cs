// Stand-in for Unity's engine (UnityEngine): Resources (the Resources folder under dataPath, the copied one and registered prefabs) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes { get; }
		public string text => new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true).ReadToEnd();
		public TextAsset(string name, byte[] bytes) { this.name = name; this.bytes = bytes; }
	}

	public static class Resources
	{
		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		// The project's own Resources folder under dataPath, as in the editor, comes first.
		public static Object Load(string path)
		{
			if (World.prefabs.TryGetValue(path, out var go)) return go;
			var file = new[] { Path.Combine(Application.dataPath, "Resources"), Root }
				.Select(r => Path.Combine(r, Path.GetDirectoryName(path) ?? "")).Where(Directory.Exists)
				.SelectMany(dir => Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal))
				.FirstOrDefault();
			return file == null ? null : new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
		}

		public static Object[] LoadAll(string path)
		{
			var r = new List<Object>(World.prefabs.Where(p => (Path.GetDirectoryName(p.Key) ?? "").Replace('\\', '/') == path.TrimEnd('/')).Select(p => p.Value));
			var dir = Path.Combine(Root, path);
			if (Directory.Exists(dir))
				foreach (var f in Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")))
					r.Add(new TextAsset(Path.GetFileNameWithoutExtension(f), File.ReadAllBytes(f)));
			return r.OrderBy(o => o.name, StringComparer.Ordinal).ToArray();
		}

		/// <summary>
		/// Does nothing here, whereas Unity frees the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		/// <summary>
		/// The operation is already done when returned, whereas Unity's unload finishes over later
		/// frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
	}
}
