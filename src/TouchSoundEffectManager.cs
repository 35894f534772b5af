/*
 * Lazily created, persistent sound player. Its Awake adds one audio source for note clips and one
 * for background sound, then loads the GrandPiano clips from Resources with lowest note 0.
 */
using UnityEngine;

public class TouchSoundEffectManager : MonoBehaviour
{
	static TouchSoundEffectManager instance;
	AudioClip[] clips;
	int minNote;
	AudioSource noteSource;
	AudioSource groundSource;

	public static TouchSoundEffectManager Instance {
		get {
			if (instance == null) {
				instance = new GameObject ("TouchSoundEffectManager").AddComponent<TouchSoundEffectManager> ();
				DontDestroyOnLoad (instance.gameObject);
			}
			return instance;
		}
	}

	void Awake ()
	{
		noteSource = gameObject.AddComponent<AudioSource> ();
		groundSource = gameObject.AddComponent<AudioSource> ();
		ChangeMusicalInstrument (Resources.LoadAll<AudioClip> ("GrandPiano"), 0);
	}

	public void ChangeMusicalInstrument (AudioClip[] multipeClip, int lowestNote)
	{
		clips = multipeClip;
		minNote = lowestNote;
	}

	public void PlayNote (int note)
	{
		// The clip index is the note minus the lowest note: with lowest note 21, note 60 plays
		// clip 39; notes outside the array are ignored.
		int index = note - minNote;
		if (clips != null && index >= 0 && index < clips.Length) {
			noteSource.PlayOneShot (clips [index]);
		}
	}

	public void PlaySoundGround ()
	{
		groundSource.Play ();
	}

	public void StopSoundGround ()
	{
		groundSource.Stop ();
	}
}
