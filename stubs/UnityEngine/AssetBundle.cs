// Stands in for the Unity engine's AssetBundle: the bundle is a zip, each entry one AudioClip named after it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly List<Object> assets = new List<Object>();

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			try {
				using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read)) {
					var bundle = new AssetBundle();
					foreach (var e in zip.Entries)
						if (e.Name != "") bundle.assets.Add(new AudioClip(Path.GetFileNameWithoutExtension(e.Name)));
					return bundle;
				}
			} catch (InvalidDataException) {
				Debug.LogError("AssetBundle: the data is not an asset bundle");
				return null;
			}
		}

		public Object LoadAsset(string name) { return assets.FirstOrDefault(a => string.Equals(a.name, name, StringComparison.OrdinalIgnoreCase)); }
		public T[] LoadAllAssets<T>() where T : Object { return assets.OfType<T>().ToArray(); }
		/// <summary>
		/// The flag is ignored, so assets already handed out stay either way, while Unity destroys
		/// them when it is true.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { assets.Clear(); }
	}
}
