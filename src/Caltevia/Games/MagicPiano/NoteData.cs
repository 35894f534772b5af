/*
 * One note of a song: its note ID and the time it appears.
 */
namespace Caltevia.Games.MagicPiano
{
	public class NoteData
	{
		public int nodeID;
		public float timeAppear;
	}
}
