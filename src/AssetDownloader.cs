/*
 * Runs downloads from one shared component that is created on first use. DownloadAsset wraps the
 * caller's callbacks in closures over one flag and starts a timeout coroutine, so only the first
 * of the fail, finished or timeout answers is delivered.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Hands downloads to LoadAsset and answers fail("timeout") once when neither answer came in time.
/// </summary>
public class AssetDownloader : MonoBehaviour
{
	private static AssetDownloader instance;

	public static AssetDownloader Instance {
		get {
			// The component is created on first access and kept across scene loads by
			// DontDestroyOnLoad.
			if (instance == null) {
				GameObject container = new GameObject ("Asset Downloader");
				instance = container.AddComponent<AssetDownloader> ();
				DontDestroyOnLoad (container);
			}
			return instance;
		}
	}

	public void DownloadAsset (string url, Action<string> fail, Action<WWW> finished, Action<float> progress, float timeout)
	{
		// The three closures share this flag: with a 5 second timeout and an answer at 2 seconds,
		// the timer finds the flag set and does nothing.
		bool answered = false;
		LoadAsset.shared ().loadAsset (url, progress, (string error) => {
			if (!answered) {
				answered = true;
				if (fail != null) fail (error);
			}
		}, (WWW www) => {
			if (!answered) {
				answered = true;
				if (finished != null) finished (www);
			}
		});
		StartCoroutine (TimeOut (timeout, () => {
			if (!answered) {
				answered = true;
				if (fail != null) fail ("timeout");
			}
		}));
	}

	IEnumerator TimeOut (float timeout, Action onTimeOut)
	{
		yield return new WaitForSeconds (timeout);
		onTimeOut ();
	}
}
