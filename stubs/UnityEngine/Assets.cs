// Stand-in for Unity's engine: the asset types Material, Shader, Texture, Texture2D, RenderTexture and TextAsset (they keep what is set on them; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// This stub always gives true, unlike Unity, where it is false when the shader cannot run
		/// on the current graphics hardware.
		/// </summary>
		public bool isSupported { get { return true; } }
	}

	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = -1;
		Dictionary<string, object> props = new Dictionary<string, object>();
		int propsOwner;

		public Material() { propsOwner = GetInstanceID(); }
		public Material(Shader shader) : this() { this.shader = shader; }

		// a copy with the same shader and values
		public Material(Material source) : this()
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			props = new Dictionary<string, object>(source.props);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string name, Color c) { Set("c:" + name, c); }
		public Color GetColor(string name) { return Get("c:" + name, name == "_Color" ? Color.white : Color.clear); }
		public void SetVector(string name, Vector4 v) { Set("v:" + name, v); }
		public Vector4 GetVector(string name) { return Get("v:" + name, Vector4.zero); }
		public void SetMatrix(string name, Matrix4x4 m) { Set("m:" + name, m); }
		public Matrix4x4 GetMatrix(string name) { return Get("m:" + name, Matrix4x4.identity); }
		public void SetTexture(string name, Texture t) { Set("t:" + name, t); }
		public Texture GetTexture(string name) { return Get<Texture>("t:" + name, null); }

		T Get<T>(string key, T fallback) { object v; return props.TryGetValue(key, out v) ? (T)v : fallback; }

		// a copy made by Instantiate gets its own table on its first write
		void Set(string key, object value)
		{
			if (propsOwner != GetInstanceID()) { props = new Dictionary<string, object>(props); propsOwner = GetInstanceID(); }
			props[key] = value;
		}
	}

	public class Texture : Object
	{
		internal int w = 64;
		internal int h = 64;

		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// This stub only records the size, unlike Unity, which also allocates the texture's
		/// pixels.
		/// </summary>
		public Texture2D(int width, int height) { w = width; h = height; }
	}

	public class RenderTexture : Texture
	{
	}

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string text) { content = text ?? ""; }

		public string text { get { return content; } }

		public override string ToString() { return content; }
	}
}
