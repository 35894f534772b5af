/*
 * A parsed level: its notes and the delay before the first note.
 */
using System.Collections.Generic;

namespace Caltevia.Games.MagicPiano
{
	public class LevelData
	{
		public List<NoteData> notesData;
		public float delay;
	}
}
