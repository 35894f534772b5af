/*
 * Sorts the note data and counts the notes at each appear time. It then spawns one combo per time,
 * holding at most rank note objects, and picks the note prefab by that count. Notes beyond the
 * rank limit add their IDs to the combo's last note object, so one tap plays them together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Caltevia.Games.MagicPiano
{
	// Turns notes into combos (one per start time), shared by Toturial and MagicPianoGamePlay
	public static class NoteComboBuilder
	{
		public static SortedDictionary<float, NoteCombo> Build (List<NoteData> notesDatas, GameObject noteComboPrefab, Transform noteContainer, GameObject notePrefab1, GameObject notePrefab2, GameObject notePrefab3, GameObject notePrefab4, int indexNote, int minNote, float halfNumNote, float distancePerNoteUnit)
		{
			/*Order by comboNoteID from index smaller to greater*/
			notesDatas.Sort (new SortNote ());

			// The list was sorted by time, then by ID, so each combo fills in ascending ID order
			// and the extra IDs go to its highest note object; the caller's list stays reordered
			// afterwards.
			int size = notesDatas.Count;
			int noteCount = 1;

			GameObject iPrefab;

			/*Create hashtimenote */
			SortedDictionary<float, int> hashTimeNote = new SortedDictionary<float, int> ();
			for (int i = 0; i < size; i++) {
				var timeKey = notesDatas [i].timeAppear;

				if (!hashTimeNote.ContainsKey (timeKey)) {
					hashTimeNote.Add (timeKey, 1);
				} else {
					hashTimeNote [timeKey] = hashTimeNote [timeKey] + 1;
				}
			}
			/*Create combolist to associated with same timeAppear with each note */
			SortedDictionary<float, NoteCombo> comboList = new SortedDictionary<float, NoteCombo> ();
			for (int i = 0; i < size; i++) {
				var timeKey = notesDatas [i].timeAppear;

				NoteCombo combo;
				if (!comboList.ContainsKey (timeKey)) {
					combo = noteComboPrefab.Spawn (noteContainer).GetComponent<NoteCombo> ();
					combo.transform.localPosition = Vector3.zero;
					comboList.Add (timeKey, combo);
				} else {
					combo = comboList [timeKey];
				}

				combo.timeAppear = timeKey;

				// Example with rank cast to 2 and four notes at one time: the first two notes each
				// spawn a notePrefab2 object, then the third and fourth IDs join the second
				// object.
				if (hashTimeNote [timeKey] >= (int)SharedData.rank && combo.NumNoteExisted >= (int)SharedData.rank) {
					combo.GetLastNote ().noteID.Add (notesDatas [i].nodeID);
				} else {
					if (hashTimeNote [timeKey] <= (int)SharedData.rank) {
						noteCount = hashTimeNote [timeKey];
					} else {
						noteCount = (int)SharedData.rank;
					}

					// Counts above 4 also use notePrefab4.
					switch (noteCount) {
					case 1:
						iPrefab = notePrefab1;
						break;
					case 2:
						iPrefab = notePrefab2;
						break;
					case 3:
						iPrefab = notePrefab3;
						break;
					case 4:
						iPrefab = notePrefab4;
						break;
					default:
						iPrefab = notePrefab4;
						break;
					}

					Note iNote = iPrefab.Spawn (combo.transform).GetComponent<Note> ();

					Vector3 pos = Vector3.zero;

					if (indexNote == 1) {
						pos.x = 0f;
					} else {
						// Example: nodeID 60, minNote 48 and halfNumNote 12 give x of 0, the
						// centre; each step of one ID moves the note by 0.6 times
						// distancePerNoteUnit.
						pos.x = (notesDatas [i].nodeID - minNote - halfNumNote) * distancePerNoteUnit * 0.6f;
					}

					pos.y = 0f;

					iNote.transform.localPosition = pos;
					iNote.noteID.Add (notesDatas [i].nodeID);
					//Add note into combo
					combo.AddNote (iNote);
				}
			}
			return comboList;
		}
	}
}
