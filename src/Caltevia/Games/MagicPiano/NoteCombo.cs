/*
 * Groups the notes that appear at one time and plays them as the player taps. Each tap marks the
 * unplayed note nearest in x and sounds all of its IDs. Once every note is played, the combo
 * raises OnComboCompleted and empties itself for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Caltevia.Games.MagicPiano
{
	public class NoteCombo : MonoBehaviour
	{
		public float timeAppear;
		public bool ringShown;
		List<Note> notes = new List<Note> ();

		public event System.Action<NoteCombo> OnComboCompleted;

		public List<Note> NotesList {
			get { return notes; }
		}

		public int NumNoteExisted {
			get { return notes.Count; }
		}

		/// <summary>
		/// Mean world x of the notes; with no notes this is 0 divided by 0, which gives NaN for
		/// floats.
		/// </summary>
		public float NoteLocation {
			get {
				float x = 0f;
				foreach (Note note in notes) {
					x += note.transform.position.x;
				}
				return x / notes.Count;
			}
		}

		public void AddNote (Note note)
		{
			notes.Add (note);
		}

		public Note GetLastNote ()
		{
			return notes [notes.Count - 1];
		}

		public void ShowRingNote ()
		{
			ringShown = true;
		}

		public void ProcessNoteClick (Vector3 point)
		{
			Note nearest = null;
			foreach (Note note in notes) {
				// On a tie the earlier note in list order is kept, since only a strictly smaller
				// distance replaces it.
				if (!note.isClicked && (nearest == null || Mathf.Abs (note.transform.position.x - point.x) < Mathf.Abs (nearest.transform.position.x - point.x))) {
					nearest = note;
				}
			}
			if (nearest == null) {
				return;
			}
			nearest.isClicked = true;
			foreach (int id in nearest.noteID) {
				TouchSoundEffectManager.Instance.PlayNote (id);
			}
			if (notes.TrueForAll (n => n.isClicked)) {
				if (OnComboCompleted != null) {
					OnComboCompleted (this);
				}
				Clear ();
			}
		}

		// Empties the combo so that the pool can hand it out again
		public void Clear ()
		{
			foreach (Note note in notes) {
				note.noteID.Clear ();
				note.isClicked = false;
				note.Recycle ();
			}
			notes.Clear ();
			ringShown = false;
			// Subscribers are dropped so that a reused combo doesn't call the listeners from its
			// previous use.
			OnComboCompleted = null;
		}
	}
}
