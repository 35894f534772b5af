// Stands in for the Unity engine's audio: an AudioSource remembers what plays; no sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

	public class AudioSource : Behaviour
	{
		public static AudioClip lastPlayed;
		internal static readonly List<AudioSource> playing = new List<AudioSource>();
		public AudioClip clip;
		public float volume = 1f;

		static AudioSource() { EngineHost.Resetting += () => { playing.Clear(); lastPlayed = null; }; }

		/// <summary>
		/// Stays true until Stop, however long the clip is, while Unity's turns false when a clip
		/// that does not loop ends.
		/// </summary>
		public bool isPlaying { get { return playing.Contains(this); } }
		public void Play() { if (clip == null) return; lastPlayed = clip; if (!isPlaying) playing.Add(this); }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) lastPlayed = clip; }
		public void Stop() { playing.Remove(this); }
	}

	public static class AudioListener
	{
		// A fixed falling shape per playing clip, from its name and length.
		public static float[] GetSpectrumData(int numSamples, int channel, FFTWindow window)
		{
			var data = new float[numSamples];
			AudioSource.playing.RemoveAll(s => s == null);
			foreach (var s in AudioSource.playing) {
				if (!s.enabled || !s.gameObject.activeInHierarchy || s.clip == null) continue;
				int h = (int)(s.clip.length * 1000);
				foreach (char c in s.clip.name ?? "") h = h * 31 + c;
				for (int i = 0; i < numSamples; i++)
					data[i] += s.volume * 0.1f * (1 + ((h >> (i & 15)) & 1)) / (1 + i * 0.1f);
			}
			return data;
		}
	}
}
