/*
 * A Unity component whose Start and Update do nothing, holding one private integer counter.
 */
using UnityEngine;

public class DownloadAllSongs : MonoBehaviour {
	int 	numAcitve = 0;
	public DownloadAllSongs() {}
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

}
