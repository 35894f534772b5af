// Stands in for the Unity engine's WWW, Caching and Hash128: a real fetch (http/https or file://) on a background task.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		volatile bool done;
		long received, length;
		byte[] data;
		string err;
		AssetBundle bundle;
		bool bundleRead;

		public readonly string url;
		// As in Unity, a request is not done in the frame that made it.
		readonly int startFrame = Time.frameCount;
		public bool isDone { get { return done && Time.frameCount > startFrame; } }
		public float progress { get { return done ? 1f : length > 0 ? (float)received / length : 0f; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return data ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		// Read once: a second look gives the same bundle, or null again without a second error.
		public AssetBundle assetBundle { get { if (done && err == null && !bundleRead) { bundleRead = true; bundle = AssetBundle.LoadFromMemory(bytes); } return bundle; } }
		public override bool keepWaiting { get { return !isDone; } }

		public WWW(string url) : this(url, null) { }

		WWW(string url, string cacheFile)
		{
			this.url = url;
			Task.Run(async () => {
				try {
					if (cacheFile != null && File.Exists(cacheFile)) data = File.ReadAllBytes(cacheFile);
					else {
						await Fetch(Map(url));
						if (cacheFile != null && err == null) {
							Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
							File.WriteAllBytes(cacheFile, data);
						}
					}
				} catch (Exception e) {
					err = e.InnerException?.Message ?? e.Message;
				}
				done = true;
			});
		}

		// UNITY_URL_MAP "from=to;from2=to2": the first matching prefix is rewritten.
		static string Map(string url)
		{
			foreach (var pair in (Environment.GetEnvironmentVariable("UNITY_URL_MAP") ?? "").Split(';')) {
				int i = pair.IndexOf('=');
				if (i > 0 && url.StartsWith(pair.Substring(0, i), StringComparison.Ordinal))
					return pair.Substring(i + 1) + url.Substring(i);
			}
			return url;
		}

		async Task Fetch(string url)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
				data = File.ReadAllBytes(new Uri(url).LocalPath);
				return;
			}
			if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				throw new ArgumentException("Unsupported URL: " + url);
			// The share of the bytes received against the length the server gives (0 while unknown).
			using (var response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
			using (var stream = await response.Content.ReadAsStreamAsync())
			using (var buffer = new MemoryStream()) {
				length = response.Content.Headers.ContentLength ?? 0;
				var chunk = new byte[8192];
				int n;
				while ((n = await stream.ReadAsync(chunk, 0, chunk.Length)) > 0) {
					buffer.Write(chunk, 0, n);
					received += n;
				}
				data = buffer.ToArray();
				if (!response.IsSuccessStatusCode) err = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
		}

		public AudioClip GetAudioClip()
		{
			return new AudioClip(Path.GetFileNameWithoutExtension(url.Split('?')[0]));
		}

		public void Dispose() { }

		internal static string CacheFolder { get { return Path.Combine(Application.persistentDataPath, "wwwcache"); } }

		// One copy per bundle name (the URL's last part) and version hash under persistentDataPath/wwwcache.
		internal static string CacheFile(string assetBundleName, Hash128 hash) { return Path.Combine(CacheFolder, assetBundleName, hash.ToString()); }

		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc = 0)
		{
			return new WWW(url, CacheFile(Path.GetFileName(url), new Hash128(0, 0, 0, (uint)version)));
		}
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }

		// False when no copy of that bundle and version is cached.
		public static bool ClearCachedVersion(string assetBundleName, Hash128 hash)
		{
			string file = WWW.CacheFile(assetBundleName, hash);
			if (!File.Exists(file)) return false;
			File.Delete(file);
			return true;
		}
	}

	public struct Hash128
	{
		readonly uint u0, u1, u2, u3;
		public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3) { u0 = u32_0; u1 = u32_1; u2 = u32_2; u3 = u32_3; }
		public override string ToString() { return u0.ToString("x8") + u1.ToString("x8") + u2.ToString("x8") + u3.ToString("x8"); }
	}
}
