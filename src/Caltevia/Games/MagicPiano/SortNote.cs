/*
 * Orders note data by appear time, breaking ties by note ID.
 */
using System.Collections.Generic;

namespace Caltevia.Games.MagicPiano
{
	public class SortNote : IComparer<NoteData>
	{
		public int Compare (NoteData a, NoteData b)
		{
			int c = a.timeAppear.CompareTo (b.timeAppear);
			return c != 0 ? c : a.nodeID.CompareTo (b.nodeID);
		}
	}
}
