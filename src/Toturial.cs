/*
 * Runs a five-step piano tutorial in which each step loads a numbered level from Resources and
 * drops its note combos toward a perfect line, slowing them near the tap zone. Start loads level 1
 * and shows a text slide; StartGame then prepares layout values, creates combos and lets Update
 * read touches and advance time. When a combo completes, OnComboCompleted grades it into tap, and
 * once none remain GameFinished shows a result and PlayGame either loads a level again through
 * InitData or leaves the tutorial. indexNote and tap, shared across these calls, decide which
 * level comes next.
 */
using System.Collections.Generic;
using UnityEngine;
using Caltevia.Games.MagicPiano;
using DG.Tweening;
using Caltevia.MagicPiano.Store;
using System;

public class Toturial : MonoBehaviour
{
	/// <summary>
	/// Fraction of the distance between the ScreenBoundingBox Left and Right edges over which the
	/// note range is spread.
	/// </summary>
	public float screenArea = 0.8f;

	/// <summary>
	/// Prefab of note object to be used when creating new note
	/// </summary>
	[Tooltip("Prefab of note object to be used when creating new note")]
	public GameObject notePrefab1;
	public GameObject notePrefab2;
	public GameObject notePrefab3;
	public GameObject notePrefab4;
	/// <summary>
	/// Prefab of note combo object to be used when creating new note
	/// </summary>
	[Tooltip("Prefab of note combo object to be used when creating new note")]
	public GameObject noteComboPrefab;

	/// <summary>
	/// How fast the notes will fall?
	/// </summary>
	[Tooltip("How fast the notes will fall?")]
	public float noteSpeed = 1.0f;
	Vector3 noteSpeedVector = Vector3.down;

	/// <summary>
	/// This parameter is used to control how early the note should be display based on its time to appear
	/// </summary>
	[Tooltip("This parameter is used to control how early the note should be display based on its time to appear")]
	public float timeToSpawnNoteInAdvance = 3.0f;
	List<NoteCombo> noteCombos;
	LevelData data;
	float distancePerNoteUnit;
	float screenWidthInUnit;
	/// <summary>
	/// Current tutorial step, 1 to 5; it doubles as the Resources asset name for the level and
	/// picks the messages in GameFinished.
	/// </summary>
	int indexNote = 1;
	/// <summary>
	/// Set when more fingers touch than the step allows; CheckFigure turns it into a failure and
	/// clears it.
	/// </summary>
	bool manyFiger;
	float halfNumNote;
	int minNote;
	int maxNote;
	float distanceTillPerfectLine;
	float distanceToBeginSlowDown;

	/// <summary>
	/// The object to indicate at which point the whole game will be slowing down
	/// </summary>
	[Tooltip("The object to indicate at which point the whole game will be slowing down")]
	public Transform slowdownLine;

	/// <summary>
	/// The object represent the limit line at which, if hit, that hit will be a perfect hit
	/// </summary>
	[Tooltip("The object represent the limit line at which, if hit, that hit will be a perfect hit")]
	public Transform perfectLine;

	/// <summary>
	/// The dictionary from Note Combo Time to NoteCombo
	/// </summary>
	SortedDictionary<float, NoteCombo> comboList;

	public float currentTime = 0;

	/// <summary>
	/// Container to hold all notes created from prefab
	/// </summary>
	[Tooltip("Container to hold all notes created from prefab")]
	public Transform noteContainer;
	float listNotesSize = 0f;
	public float distanceToBottom = 0f;
	public float distanceToSlow = 0f;

	/// <summary>
	/// Pixel thresholds at 80% of screen width and height; a new touch beyond both skips the
	/// tutorial.
	/// </summary>
	float minX;
	float minY;

	public UnityEngine.UI.Text message;

	public Transform maximumLocationPlayNotes;
	public Transform scoreDotTop;
	public Transform scoreDotBottom;
	public Transform scoreDotMid;

	bool finished;
	bool playTutorial;

	// Use this for initialization
	void Start ()
	{
		minX = Screen.width * 0.8f;
		minY = Screen.height * 0.8f;
		data = new LevelData ();
		byte[] bytes = Resources.Load<TextAsset> ("1").bytes;
		LevelParser.ParseNotesData (bytes, ref data);

		SlideTutorial (0, 1, 1, "Welcome to Magic Piano", "Tap on the note when it reaches the line");
		Invoke ("StartGame", 0.5f);
	}

	public UnityEngine.UI.Text lblHeader;
	public UnityEngine.UI.Text lblFooter;

	void SlideTutorial (float from, float to, float fadeInDuration, string _lblhead, string _lblfoot)
	{
		lblHeader.color = new Color (lblHeader.color.r, lblHeader.color.g, lblHeader.color.b, from);
		lblFooter.color = new Color (lblFooter.color.r, lblFooter.color.g, lblFooter.color.b, from);

		InitLblTutorial (_lblhead, _lblfoot);
		// Header fades in, 0.8 s pause, footer fades in, header fades out in 0.2 s; with a 1 s
		// fade this takes 3 s, and only then is playTutorial set true.
		DOTween.Sequence ().Append (lblHeader.DOFade (to, fadeInDuration).Play ()).AppendInterval (0.8f).Append (lblFooter.DOFade (to, fadeInDuration).Play ()).Append (lblHeader.DOFade (0, 0.2f).Play ()).OnComplete (() =>
			{
				playTutorial = true;
			}).Play ();
	}

	/// <summary>
	/// True when the last graded combo passed; InitData advances indexNote only in that case.
	/// </summary>
	bool tap;

	void PrepareGameVariables ()
	{

		if (data == null || data.notesData == null) {
			Debug.LogWarning ("Could not load notes data from level file");
			return;
		}

		currentTime = 0;

		List<NoteData> notesDatas = data.notesData;
		// Reading notesDatas[0] needs at least one note.
		minNote = maxNote = notesDatas [0].nodeID;
		foreach (NoteData noteData in notesDatas) {
			minNote = Mathf.Min (minNote, noteData.nodeID);
			maxNote = Mathf.Max (maxNote, noteData.nodeID);
		}

		screenWidthInUnit = (ScreenBoundingBox.Instance.Right.position.x - ScreenBoundingBox.Instance.Left.position.x) * screenArea;
		// Example: a 10-unit screen with screenArea 0.8 and nodeIDs 60 to 72 gives 8 / 12 ≈ 0.67
		// units per note step and halfNumNote 6.
		distancePerNoteUnit = screenWidthInUnit / (maxNote - minNote);

		halfNumNote = (maxNote - minNote) * 0.5f;

		distanceTillPerfectLine = perfectLine.position.y;

		distanceToBeginSlowDown = Mathf.Abs ((slowdownLine.position - ScreenBoundingBox.Instance.Bottom.position).y);

		noteSpeedVector = Vector3.down * noteSpeed;

		ScreenBoundingBox.Instance.gameObject.SetActive (false);
	}

	void CreateNotes ()
	{

		//Create notes
		if (data == null || data.notesData == null) {
			Debug.LogWarning ("Could not load notes data from level file");
			return;
		}

		// Needs minNote, halfNumNote and distancePerNoteUnit from PrepareGameVariables first; the
		// sorted dictionary yields combos in ascending key order, which the early break in
		// UpdateGameStep relies on.
		comboList = NoteComboBuilder.Build (data.notesData, noteComboPrefab, noteContainer, notePrefab1, notePrefab2, notePrefab3, notePrefab4, indexNote, minNote, halfNumNote, distancePerNoteUnit);
		noteCombos = new List<NoteCombo> (comboList.Values);

		listNotesSize = noteCombos.Count;
		SharedData.Notessize = (int)listNotesSize;

		//Iterate over all note combos
		foreach (NoteCombo combo in noteCombos) {
			combo.OnComboCompleted += OnComboCompleted;
			combo.gameObject.SetActive (false);
		}

		Debug.Log ("created notes");
		noteCombos [0].ShowRingNote ();
	}

	/// <summary>
	/// Action trigger when combo completed
	/// </summary>
	/// <param name="combo">the note combo been completed</param>
	void OnComboCompleted (Caltevia.Games.MagicPiano.NoteCombo combo)
	{
		// Steps 1 to 4 are graded: play pauses, tap is reset to a failure, and only a combo
		// completed between scoreDotBottom and scoreDotTop can make it a pass.
		if (indexNote < 5) {
			playTutorial = false;
			tap = false;
			if (combo.transform.position.y <= scoreDotTop.position.y) {
				if (combo.transform.position.y >= scoreDotBottom.position.y) {
					if (combo.NumNoteExisted == 1) {
						CheckFigure ();
						// CheckTooFar runs last and overwrites tap, so for a single note the
						// distance check decides.
						CheckTooFar (combo);
					} else if (combo.NumNoteExisted > 1) {
						CheckFigure ();
					}
				}
			}
		} else {
			// Step 5 is not graded; tap keeps the value from the previous step.
			playTutorial = true;
		}

		//Recycle combo after finished
		noteCombos.Remove (combo);
		combo.Recycle ();
		if (noteCombos.Count <= 0) {
			GameFinished ();
		} else {
			noteCombos [0].ShowRingNote ();
		}
	}

	public void GameFinished ()
	{
		finished = true;
		Debug.Log ("Finished Game");

		if (!tap) {
			SlideTutorial (0, 1, 1, "Fail", "Try again");
		} else {
			switch (indexNote) {
			case 1:
				Conglatulations ("Good job!", "Tap on the notes with 2 fingers!");
				break;
			case 2:
				Conglatulations ("Great!", "Tap on the chord with three fingers!");
				break;
			case 3:
				Conglatulations ("Awesome!", "Tap on the notes with four fingers! \n You can tap chords anywhere near the line");
				break;
			case 4:
				Conglatulations ("Now try a little tune!", string.Empty);



				// PrepareGameVariables reads noteSpeed and slowdownLine again when the next level
				// starts, so the faster speed and moved lines apply to the final tune.
				noteSpeed = 10f;

				slowdownLine.localPosition = new Vector3 (slowdownLine.localPosition.x, -2.5f, slowdownLine.localPosition.z);
				maximumLocationPlayNotes.localPosition = new Vector3 (maximumLocationPlayNotes.localPosition.x, 7f, maximumLocationPlayNotes.localPosition.z);
				break;
			case 5:
				Conglatulations ("Perfect!", "Now you're ready to play Magic Piano! Go enjoy yourself!!!");

				SharedData.tutorial = false;
				break;
			}
		}

		PlayGame ();
	}

	void PlayGame ()
	{
		if (indexNote >= 5) {
			Invoke ("ChangeScene", 6f);
		} else {
			InitData ();
		}
	}

	void ChangeScene ()
	{
		SharedData.tutorial = false;
		SceneController.Instance.ChangeScene ("SongBookScreen", true);
		PlayerPrefs.SetInt ("TutorialComple", 1);
		PlayerPrefs.Save ();
	}

	void InitData ()
	{
		data = new LevelData ();



		string rd;
		// A pass loads the next numbered level and advances indexNote; a failure reloads the same
		// one. Example: passing step 2 loads "3".
		if (tap) {
			rd = (indexNote + 1).ToString ();
			indexNote++;
		} else {
			rd = (indexNote).ToString ();
		}

		byte[] bytes = Resources.Load<TextAsset> (rd).bytes;
		LevelParser.ParseNotesData (bytes, ref data);

		Invoke ("StartGame", 0.5f);
	}

	public void CheckTooFar (NoteCombo combo)
	{
		// Converts Input.mousePosition to world space; the note passes only if NoteLocation lies
		// within 3 units of it horizontally.
		var mousePos = ScreenBoundingBox.Instance.targetCamera.ScreenToWorldPoint (new Vector2 (Input.mousePosition.x, Input.mousePosition.y));
		if (Mathf.Abs (combo.NoteLocation - mousePos.x) > 3f) {
			tap = false;
		} else {
			tap = true;
		}
	}

	public void CheckFigure ()
	{
		if (manyFiger) {
			tap = false;
			manyFiger = false;
		} else {
			tap = true;
		}
	}

	public void Conglatulations (string l1, string l2)
	{
		SlideTutorial (0, 1, 1, l1, l2);
	}

	public void InitLblTutorial (string _header, string footer)
	{
		lblHeader.text = _header;
		lblFooter.text = footer;
	}

	public void StartGame ()
	{
		PrepareGameVariables ();
		CreateNotes ();
		// Starting at minus the level delay holds the combos back for that many seconds.
		currentTime = -data.delay;

		finished = false;
		playTutorial = true;
	}

	// Update is called once per frame
	void Update ()
	{
		if (playTutorial) {
			UpdateUserInput ();
			UpdateGameStep ();
		}
	}

	private void UpdateGameStep ()
	{
		if (noteCombos != null && !finished) {
			if (Time.timeScale <= 0f) {
				return;
			}

			if (noteCombos [0] != null) {
				float distance;
				// The slowdown target lies 5.5 units above the screen bottom for steps 1 to 4 and
				// 2 units for the tune; distance is measured from it.
				if (indexNote > 4) {
					var d = (noteCombos [0].transform.position - ScreenBoundingBox.Instance.Bottom.position);
					distance = Mathf.Abs ((d.y) - 2f);
				} else {
					var d = (noteCombos [0].transform.position - ScreenBoundingBox.Instance.Bottom.position);
					distance = Mathf.Abs ((d.y) - 5.5f);
				}

				// Example: with distanceToBeginSlowDown 4 and the front combo 6.5 units above the
				// bottom in an early step, distance is 1 and the rate 0.25, so time and motion run
				// at a quarter; at exactly 5.5 units the rate is 0 and both stop.
				float slowDownRate = distance / distanceToBeginSlowDown;
				if (slowDownRate > 1f) {
					slowDownRate = 1f;
				}

				currentTime += Time.deltaTime * slowDownRate;

				for (int i = 0; i < noteCombos.Count; ++i) {
					// Combos are in ascending time order, so the first one beyond the spawn window
					// ends the scan.
					if (noteCombos [i].timeAppear > currentTime + timeToSpawnNoteInAdvance) {
						break;
					} else if (noteCombos [i].gameObject.activeSelf) {
						noteCombos [i].transform.Translate (noteSpeedVector * Time.deltaTime);
					} else if (noteCombos [i].timeAppear - currentTime - timeToSpawnNoteInAdvance < 0.05f) {
						//Active to be able to move
						var pos = noteCombos [i].transform.position;
						// Example: timeAppear 5, currentTime 2, timeToSpawnNoteInAdvance 3 and
						// noteSpeed 1 place the combo 6 units above perfectLine.
						pos.y = (noteCombos [i].timeAppear - currentTime + timeToSpawnNoteInAdvance) * noteSpeed+ distanceTillPerfectLine;
						noteCombos [i].transform.position = pos;
						noteCombos [i].gameObject.SetActive (true);
					}
				}

				// Inside the slowdown distance, the next frame's movement is scaled by the same
				// rate as time.
				if (distance <= distanceToBeginSlowDown) {
					//publish to ui
					distanceToBottom = distance;
					distanceToSlow = distanceToBeginSlowDown;
					noteSpeedVector = Vector3.down * noteSpeed * slowDownRate;
				} else {
					noteSpeedVector = Vector3.down * noteSpeed;
				}
			}
		}
	}

	private void UpdateUserInput ()
	{
		if (!finished) {
			int touchCount = Input.touchCount;

			if (indexNote == 1 && touchCount > 1) {
				manyFiger = true;
			}

			for (int i = 0; i < touchCount; ++i) {
				Touch touch = Input.GetTouch (i);

				if (touch.phase == TouchPhase.Began) {
					//Convert Touch Position to be input position
					Vector3 clickedPosition = touch.position;

					var touchPoint = ScreenBoundingBox.Instance.targetCamera.ScreenToWorldPoint (touch.position);

					if (clickedPosition.x > minX && clickedPosition.y > minY) {
						ChangeScene ();
						return;
					}

					//And process input
					if (noteCombos.Count > 0 && noteCombos [0].transform.position.y < maximumLocationPlayNotes.position.y && noteCombos [0].gameObject.activeSelf) {
						if (noteCombos [0].NumNoteExisted == 1) {
							noteCombos [0].ProcessNoteClick (touchPoint);
						} else if (noteCombos [0].NumNoteExisted > 1) {
							// touchCount - i counts this touch and those after it in this frame; a
							// normal click needs the chord to have at least that many unclicked
							// notes.
							if (CheckSizeNoteComboActive (noteCombos [0]) >= (touchCount - i)) {
								noteCombos [0].ProcessNoteClick (touchPoint);
							} else if (CheckSizeNoteComboActive (noteCombos [0]) < (touchCount - i)) {
								// Otherwise the step is flagged for too many fingers,
								// ProcessNoteClick is called with this point while any note stays
								// unclicked, the scan restarting at j = 0 after each call, and the
								// touch loop stops.
								manyFiger = true;
								NoteCombo testCombo = noteCombos [0];
								for (int j = 0; j < testCombo.NumNoteExisted; j++) {
									if (noteCombos.Count <= 0) {
										break;
									}
									if (testCombo.NumNoteExisted != 0 && CheckSizeNoteComboActive (testCombo) > 0 && !testCombo.NotesList [j].isClicked) {
										noteCombos [0].ProcessNoteClick (touchPoint);
										if (CheckSizeNoteComboActive (testCombo) > 0) {
											j = -1;
										} else {
											break;
										}
									}
								}
								break;
							}
						}
					}
				}
			}
		}
	}

	private int CheckSizeNoteComboActive (NoteCombo notes)
	{
		int sizeActive = 0;
		foreach (Note note in notes.NotesList) {
			if (!note.isClicked) {
				sizeActive++;
			}
		}
		return sizeActive;
	}
}
