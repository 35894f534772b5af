/*
 * Plays one song. Start takes and clears SharedData.playRank and calls StartGame, which parses
 * SharedData.midiSong, builds note combos scaled to the screen width, and resets the score and
 * streak. While the state is Playing, each frame moves the combos by song time and passes new
 * touches to the front combo. A finished or missed front combo is scored and recycled, and an
 * empty list ends the game on a screen chosen by mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Caltevia.Games.MagicPiano
{
	public class MagicPianoGamePlay : SSController
	{
		public GameState currentState;
		/// <summary>
		/// This is the fraction of the width between the screen edges that the notes spread over.
		/// </summary>
		public float screenArea = 0.8f;
		public GameObject notePrefab1;
		public GameObject notePrefab2;
		public GameObject notePrefab3;
		public GameObject notePrefab4;
		public GameObject noteComboPrefab;
		public Transform noteContainer;
		/// <summary>
		/// Combos start showing once they are this many seconds away or less.
		/// </summary>
		public float timeToSpawnNoteInAdvance = 3.0f;
		public Transform perfectLine;
		public Transform scoreDotTop;
		public Transform scoreDotBottom;
		public Transform maximumLocationPlayNotes;
		public Text scoreText;
		public Text streakText;

		List<NoteCombo> noteCombos = new List<NoteCombo> ();
		float currentTime;
		float noteSpeed;
		int streak;
		bool playRank;

		void Start ()
		{
			// The flag is taken once and cleared, so restarts keep rank mode but the shared flag
			// does not carry into later games.
			playRank = SharedData.playRank;
			SharedData.playRank = false;
			StartGame ();
		}

		public void RestartGame ()
		{
			SharedData.learnSong = false;
			StartGame ();
		}

		public void LearnThisSong ()
		{
			SharedData.learnSong = true;
			StartGame ();
		}

		public void PauseTap ()
		{
			currentState = GameState.Paused;
			SSSceneManager.Instance.PopUp (playRank ? "PopUpPauseRank" : SharedData.learnSong ? "PopUpLearnSong" : "PopUpPauseGame");
		}

		void StartGame ()
		{
			// On a restart the previous combos are cleared and recycled first.
			foreach (NoteCombo combo in noteCombos) {
				combo.Clear ();
				combo.Recycle ();
			}
			LevelData data = new LevelData ();
			LevelParser.ParseNotesData (SharedData.midiSong, ref data);
			// A song without note-ons fails here on the empty list.
			int minNote = data.notesData [0].nodeID;
			int maxNote = minNote;
			foreach (NoteData noteData in data.notesData) {
				minNote = Mathf.Min (minNote, noteData.nodeID);
				maxNote = Mathf.Max (maxNote, noteData.nodeID);
			}
			float width = (ScreenBoundingBox.Instance.Right.position.x - ScreenBoundingBox.Instance.Left.position.x) * screenArea;
			// Edges at -2.8125 and 2.8125 give 5.625 * 0.8 = 4.5 units. Notes 60 to 72 then give
			// 4.5 / 12 = 0.375 per step and a half range of 6.
			noteCombos = new List<NoteCombo> (NoteComboBuilder.Build (data.notesData, noteComboPrefab, noteContainer, notePrefab1, notePrefab2, notePrefab3, notePrefab4, 0, minNote, (maxNote - minNote) * 0.5f, width / Mathf.Max (1, maxNote - minNote)).Values);
			foreach (NoteCombo combo in noteCombos) {
				combo.OnComboCompleted += OnComboCompleted;
				combo.gameObject.SetActive (false);
			}
			noteCombos [0].ShowRingNote ();

			SharedData.Notessize = noteCombos.Count;
			SharedData.score = 0;
			SharedData.noteStreak = 0;
			streak = 0;
			noteSpeed = -(int)SharedData.gameSpeed;
			// Song time starts at minus the delay, so the first note sits exactly the parser's
			// three-second lead-in away.
			currentTime = -data.delay;
			currentState = GameState.Playing;
			ShowScore ();
		}

		void Update ()
		{
			if (currentState == GameState.Playing) {
				UpdateUserInput ();
				UpdateGameStep ();
			}
		}

		void UpdateGameStep ()
		{
			currentTime += Time.deltaTime;
			// learning: the next combo waits on the perfect line
			if (SharedData.learnSong && noteCombos.Count > 0) {
				// Time is clamped here so it stops while the front combo waits on the perfect
				// line, until that combo is removed.
				currentTime = Mathf.Min (currentTime, noteCombos [0].timeAppear);
			}
			foreach (NoteCombo combo in noteCombos) {
				// The loop stops at the first combo that is too far ahead, so later combos in the
				// list must not appear any sooner.
				if (combo.timeAppear > currentTime + timeToSpawnNoteInAdvance) {
					break;
				}
				combo.gameObject.SetActive (true);
				Vector3 pos = combo.transform.position;
				// The combo sits on the perfect line exactly when currentTime reaches its
				// timeAppear.
				pos.y = perfectLine.position.y + (combo.timeAppear - currentTime) * noteSpeed;
				combo.transform.position = pos;
			}
			// Missed front combos are dropped one per frame, and each one resets the streak.
			if (noteCombos.Count > 0 && noteCombos [0].transform.position.y < scoreDotBottom.position.y) {
				RemoveCombo (noteCombos [0], false);
			}
		}

		void UpdateUserInput ()
		{
			for (int i = 0; i < Input.touchCount; ++i) {
				Touch touch = Input.GetTouch (i);
				// Only new touches count, and only while the front combo is shown and below the
				// play limit.
				if (touch.phase == TouchPhase.Began && noteCombos.Count > 0 && noteCombos [0].gameObject.activeSelf && noteCombos [0].transform.position.y < maximumLocationPlayNotes.position.y) {
					noteCombos [0].ProcessNoteClick (ScreenBoundingBox.Instance.targetCamera.ScreenToWorldPoint (touch.position));
				}
			}
		}

		void OnComboCompleted (NoteCombo combo)
		{
			float y = combo.transform.position.y;
			RemoveCombo (combo, y <= scoreDotTop.position.y && y >= scoreDotBottom.position.y);
		}

		void RemoveCombo (NoteCombo combo, bool inZone)
		{
			if (inZone) {
				streak++;
				// The score adds the rank value plus a streak bonus: 1 from the 10th hit in a row,
				// 2 from the 20th and 3 from the 50th. At a streak of 25 with a rank value of 1,
				// that adds 3.
				SharedData.score += (int)SharedData.rank + (streak >= 50 ? 3 : streak >= 20 ? 2 : streak >= 10 ? 1 : 0);
				SharedData.noteStreak = Mathf.Max (SharedData.noteStreak, streak);
			} else {
				streak = 0;
			}
			ShowScore ();
			noteCombos.Remove (combo);
			combo.Clear ();
			combo.Recycle ();
			if (noteCombos.Count > 0) {
				noteCombos [0].ShowRingNote ();
			} else {
				GameFinished ();
			}
		}

		void GameFinished ()
		{
			currentState = GameState.Finished;
			if (SharedData.learnSong) {
				SSSceneManager.Instance.PopUp ("PopUpLearnSong");
			} else if (playRank) {
				SceneController.Instance.ChangeScene ("PlayRankScreen", false);
			} else {
				SceneController.Instance.ChangeScene ("Result", false);
			}
		}

		void ShowScore ()
		{
			scoreText.text = SharedData.score.ToString ();
			streakText.text = streak.ToString ();
		}
	}
}
