/*
 * Downloads files over HTTP with Unity's WWW class, either directly or through Unity's versioned
 * asset-bundle cache. It reports progress, an error, or the finished request through optional
 * callbacks, any of which may be null. shared() lazily creates one persistent instance, and each
 * public method starts a coroutine on it, so callbacks run on the main thread in later frames. The
 * cache paths wait for Caching.ready before using the cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadAsset : MonoBehaviour 
{
    public string BundleURL;
    public string AssetName;
    public int version;
    private static LoadAsset _instance;
	public AudioSource audioSource;
	/// <summary>
	/// Creates a GameObject carrying this component and marks it DontDestroyOnLoad, so its
	/// coroutines keep running when scenes change.
	/// </summary>
	public static LoadAsset shared() 
	{
        if(_instance == null) 
		{
            GameObject container = new GameObject("DownLoad Asset Instance");		   
            _instance = container.AddComponent<LoadAsset>();					
		   	DontDestroyOnLoad(container);            
        }
        return _instance;
    }
    void test()
	{
		loadAsset(BundleURL, (float percent) => {
				Debug.Log(percent + " %");
			}, (string error) => {
				Debug.Log("Fail : " + error);
			}, (WWW www) => {
				AssetBundle bundle = www.assetBundle;
				if(AssetName == string.Empty) 
				{
					AudioClip ac = www.GetAudioClip();
					audioSource.clip = ac;
					audioSource.Play();
				} else {
					Instantiate(bundle.LoadAsset(AssetName));
					bundle.Unload(false);
				}
		});
	}
	public void loadAssetAndCache(string url, int version , System.Action<float> progress, System.Action<string> fail, System.Action<WWW> finished) 
	{
		Debug.Log("loadAssetAndCache : " + url);
		StartCoroutine(downloadAssetAndCache(url, version, progress, fail, finished));		 
	}	
	IEnumerator downloadAssetAndCache(string url, int version , System.Action<float> progress, System.Action<string> fail, System.Action<WWW> finished)
	{
		while(Caching.ready == false) 
		{
			yield return null;
		}
		
		// LoadFromCacheOrDownload reuses a cached bundle when one with the same URL and version
		// exists. The URL is escaped first, so a space in a song name becomes %20.
		using (WWW www = WWW.LoadFromCacheOrDownload(System.Uri.EscapeUriString(url), version)) 
		{		
			while (!www.isDone) 
			{
				if (progress!=null) progress(www.progress);
				yield return 0;
			}
			// The WWW is disposed when the using block ends, so finished must use or copy its data
			// before returning.
			yield return www;
			if (www.error != null) 
			{
				if (fail != null) fail(www.error);				
			} else {
				if (finished != null) finished(www);
			}
		}	
	}
	public void loadAsset(string url, System.Action<float> progress, System.Action<string> fail, System.Action<WWW> finished) 
	{
		StartCoroutine(downloadAsset(url, progress, fail, finished));
	}
	IEnumerator downloadAsset(string url, System.Action<float> progress, System.Action<string> fail, System.Action<WWW> finished)
	{
		using (WWW www = new WWW(url))
		{
			while (!www.isDone) 
			{
				if (progress!=null) progress(www.progress);
				yield return 0;
			}
			yield return www;
			if (www.error != null) 
			{
				if (fail != null) fail(www.error);				
			} else {
				if (finished != null) finished(www);
			}
		}	
	}
	public void deleteCachedAssetFile(string url, int version) 
	{
		StartCoroutine(deleteCachedAsset(url, version));
	}
	
	IEnumerator deleteCachedAsset(string url, int version)
	{
		while(Caching.ready == false) 
		{
			yield return null;
		}
		// The cache keeps a bundle under its name, the last part of the escaped URL, and the version's hash.
		string bundleName = System.IO.Path.GetFileName(System.Uri.EscapeUriString(url));
		if (!Caching.ClearCachedVersion(bundleName, new Hash128(0, 0, 0, (uint)version))) 
		{
			Debug.LogWarning("Error in delete file : " + url + "\t Error: no cached copy");	
		} 
		else
		{		
			Debug.Log("Deleted : " + url);				
		}	
	}	
}
