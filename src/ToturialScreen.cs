/*
 * Singleton controller for the tutorial screen: Awake keeps the first instance, destroys the
 * component on duplicates, and points both canvases at the MagicPiano camera. Enabling it stops
 * the background sound and disabling it plays the sound again. SpawnParticle places a particle
 * chosen by note count at the given point and a light ray above it.
 */
using Math = System.Math;
using Caltevia.MagicPiano.Store;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Caltevia.Games.MagicPiano;
using System;

public class ToturialScreen : SSController
{
	public Canvas tapCanvas;
	public Canvas mCanvas;
	//for save all of particle prefab
	public GameObject[] particle;
	public GameObject lightRay;
	public ShowRingNotesController s_ring;

	public static ToturialScreen Instance {
		get {
			if (ToturialScreen.instance == null) {
				ToturialScreen.instance = FindObjectOfType<ToturialScreen> ();

				if (ToturialScreen.instance == null) {
					Debug.LogWarning ("ToturialScreen instance is null");
				}
			}
			return ToturialScreen.instance;
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		if (ToturialScreen.instance != null && ToturialScreen.instance != this) {
			Destroy (this);
			return;
		}

		if (ToturialScreen.instance == null) {
			ToturialScreen.instance = this;
			DontDestroyOnLoad (this);
		}

		tapCanvas.worldCamera = MagicPiano.Instance.m_camera;
		mCanvas.worldCamera = MagicPiano.Instance.m_camera;

	}

	private static ToturialScreen instance;

	public override void OnEnable ()
	{
		TouchSoundEffectManager.Instance.StopSoundGround ();
	}

	public override void OnDisable ()
	{
		TouchSoundEffectManager.Instance.PlaySoundGround ();
	}

	public void SpawnParticle (int numNote, Vector3 pos)
	{
		// numNote is 1-based, so 1 uses particle[0]; the ray keeps the note's x and z but is
		// raised to y 5.
		particle [numNote - 1].Spawn ().transform.position = pos;
		//Spawn lightRay

		pos.y = 5f;
		lightRay.Spawn ().transform.position = pos;

	}
}
