// Stands in for the Unity engine's Resources, TextAsset and AudioClip (files in a Resources folder beside the program).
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
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		internal TextAsset(string name, byte[] bytes) { this.name = name; this.bytes = bytes; }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip reports one second here; Unity gives the clip's real duration.
		/// </summary>
		public float length = 1f;
		public AudioClip() { }
		internal AudioClip(string name) { this.name = name; }
	}

	public static class Resources
	{
		static readonly string[] audio = { ".wav", ".ogg", ".mp3" };
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static Object FromFile(string file)
		{
			var name = Path.GetFileNameWithoutExtension(file);
			// Any file that is not audio becomes a TextAsset here, images included; Unity imports
			// images as textures.
			return audio.Contains(Path.GetExtension(file).ToLowerInvariant()) ? new AudioClip(name) : new TextAsset(name, File.ReadAllBytes(file));
		}

		static IEnumerable<string> Files(string dir, string pattern, SearchOption option)
		{
			return Directory.Exists(dir) ? Directory.GetFiles(dir, pattern, option).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal) : Enumerable.Empty<string>();
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			var full = Path.Combine(Root, path);
			return Files(Path.GetDirectoryName(full), "*", SearchOption.TopDirectoryOnly)
				.Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)).Select(FromFile).FirstOrDefault(type.IsInstanceOfType);
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return Files(Path.Combine(Root, path), "*", SearchOption.AllDirectories).Select(FromFile).OfType<T>().ToArray();
		}
	}
}
