// Engine stand-in: Unity's Resources and asset types. TextAssets come from the Resources folders copied beside
// the program; assets the host registered come first; art is a blank placeholder with its name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityHost;

namespace UnityEngine
{
	public sealed class Resources
	{
		static Dictionary<string, string> files;
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (Host.assets.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset)) return asset;
			string file;
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && Files().TryGetValue(path, out file))
				return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
			if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset) || typeof(GameObject) == systemTypeInstance || typeof(Component).IsAssignableFrom(systemTypeInstance)) return null;
			// A path that is not found gives a blank instance named after the path here, where
			// Unity returns null.
			Object o = (Object)Activator.CreateInstance(systemTypeInstance, true);
			o.name = Path.GetFileName(path);
			return o;
		}
		// Resources-relative path without extension -> file, for every file under <program>/Resources.
		static Dictionary<string, string> Files()
		{
			if (files != null) return files;
			files = new Dictionary<string, string>();
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(root)) return files;
			foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
			{
				string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
				int i = rel.LastIndexOf("Resources/");
				if (i >= 0) rel = rel.Substring(i + 10);
				string key = Path.ChangeExtension(rel, null);
				if (!files.ContainsKey(key) && !f.EndsWith(".cs") && !f.EndsWith(".meta")) files[key] = f;
			}
			return files;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset() { bytes = new byte[0]; }
		public byte[] bytes { get; internal set; }
		public string text { get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		// Reads the size from a PNG header (the pixels are not kept).
		public bool LoadImage(byte[] data)
		{
			// Unity decodes PNG or JPG data into the texture's pixels, but here JPG data returns
			// false and no pixels are kept.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
		/// <summary>
		/// Both do nothing here, while in Unity SetPixel changes a pixel and Apply uploads the
		/// changes to the GPU.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public class Shader : Object
	{
		internal Shader() { }
		/// <summary>
		/// Any name gives a new shader here, where Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
		T Get<T>(string name) { object v; return props.TryGetValue(name, out v) ? (T)v : default(T); }
		public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get<float>(propertyName); }
		public void SetColor(string propertyName, Color color) { props[propertyName] = color; }
		public Color GetColor(string propertyName) { return Get<Color>(propertyName); }
		public void SetVector(string propertyName, Vector4 vector) { props[propertyName] = vector; }
		public void SetTexture(string propertyName, Texture texture) { props[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName); }
	}

	public class Font : Object { }
	public class AudioClip : Object
	{
		internal AudioClip() { }
		public float length { get; internal set; }
	}
}
