// Stand-in for Unity's engine: Resources. Finds a prefab the host registered under the path, else a file
// Resources/<path>.<ext> next to the program: text files give a TextAsset, art and sound a blank asset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

		static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
		{
			{ ".txt", typeof(TextAsset) }, { ".xml", typeof(TextAsset) }, { ".json", typeof(TextAsset) }, { ".bytes", typeof(TextAsset) },
			{ ".png", typeof(Texture2D) }, { ".jpg", typeof(Texture2D) },
			{ ".ogg", typeof(AudioClip) }, { ".wav", typeof(AudioClip) }, { ".mp3", typeof(AudioClip) },
			{ ".guiskin", typeof(GUISkin) }, { ".mat", typeof(Material) },
		};

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
		internal static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			path = Normalize(path);
			if (prefabs.TryGetValue(path, out GameObject prefab) && prefab)
			{
				if (type.IsInstanceOfType(prefab)) return prefab;
				if (typeof(Component).IsAssignableFrom(type)) { Component c = prefab.GetComponent(type); if (c != null) return c; }
			}
			int slash = path.LastIndexOf('/');
			string dir = FindDirectory(slash < 0 ? "" : path.Substring(0, slash));
			if (dir == null) return null;
			string fileName = slash < 0 ? path : path.Substring(slash + 1);
			foreach (string file in SortedFiles(dir))
				if (string.Equals(Path.GetFileNameWithoutExtension(file), fileName, StringComparison.OrdinalIgnoreCase))
				{
					Object asset = LoadFile(file, type);
					if (asset != null) return asset;
				}
			return null;
		}

		/// <summary>
		/// Registered prefabs are never consulted here, so a folder yields only file assets, unlike
		/// Unity, whose LoadAll also returns the prefabs stored in that folder.
		/// </summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			List<Object> found = new List<Object>();
			string dir = FindDirectory(Normalize(path));
			if (dir != null)
				foreach (string file in SortedFiles(dir))
				{
					Object asset = LoadFile(file, type);
					if (asset != null) found.Add(asset);
				}
			return found.ToArray();
		}

		static string[] SortedFiles(string dir)
		{
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.OrdinalIgnoreCase);
			return files;
		}

		// Walks Resources/<relative> matching each folder name without regard to case.
		static string FindDirectory(string relative)
		{
			string dir = Root;
			if (!Directory.Exists(dir)) return null;
			foreach (string part in relative.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string next = null;
				foreach (string d in Directory.GetDirectories(dir))
					if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { next = d; break; }
				if (next == null) return null;
				dir = next;
			}
			return dir;
		}

		static Object LoadFile(string file, Type requested)
		{
			if (!kinds.TryGetValue(Path.GetExtension(file), out Type kind) || !requested.IsAssignableFrom(kind)) return null;
			// Only text files keep their contents; images become blank textures and sound, skin
			// and material files empty objects, whereas Unity loads the real asset data.
			Object asset;
			if (kind == typeof(TextAsset)) asset = new TextAsset(File.ReadAllText(file));
			else if (kind == typeof(Texture2D)) asset = BlankTexture(file);
			else if (kind == typeof(AudioClip)) asset = new AudioClip();
			else if (kind == typeof(GUISkin)) asset = new GUISkin();
			else asset = new Material();
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}

		// A blank texture of the PNG's own size when the file has a header, else 64 x 64.
		static Texture2D BlankTexture(string file)
		{
			int width = 64, height = 64;
			byte[] head = new byte[24];
			using (FileStream s = File.OpenRead(file))
				if (s.Read(head, 0, 24) == 24 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
				{
					width = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
					height = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
				}
			return new Texture2D(width, height);
		}
	}
}
