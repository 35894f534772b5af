/*
 * Turns MIDI bytes into level notes. Tempo changes from every track are gathered and sorted, and
 * each note-on becomes a note with its key and its start in seconds. The delay then lines the
 * first note up with the lead-in.
 */
using System.Collections.Generic;
using System.IO;
using NAudio.Midi;

namespace Caltevia.Games.MagicPiano
{
	public static class LevelParser
	{
		// seconds of falling before the first note reaches the line
		const float leadIn = 3f;

		public static void ParseNotesData (byte[] bytes, ref LevelData data)
		{
			MidiFile midi = new MidiFile (new MemoryStream (bytes), false);
			List<TempoEvent> tempos = new List<TempoEvent> ();
			foreach (IList<MidiEvent> track in midi.Events) {
				foreach (MidiEvent e in track) {
					if (e is TempoEvent) {
						tempos.Add ((TempoEvent)e);
					}
				}
			}
			// The tracks are read one after another, so the tempos must be sorted before Seconds
			// walks them in order.
			tempos.Sort ((a, b) => a.AbsoluteTime.CompareTo (b.AbsoluteTime));

			data.notesData = new List<NoteData> ();
			foreach (IList<MidiEvent> track in midi.Events) {
				foreach (MidiEvent e in track) {
					if (MidiEvent.IsNoteOn (e)) {
						NoteData note = new NoteData ();
						note.nodeID = ((NoteEvent)e).NoteNumber;
						note.timeAppear = Seconds (e.AbsoluteTime, tempos, midi.DeltaTicksPerQuarterNote);
						data.notesData.Add (note);
					}
				}
			}
			data.notesData.Sort (new SortNote ());
			// A first note at 0.5 s gives a delay of 2.5, and an empty song gives 0.
			data.delay = data.notesData.Count > 0 ? leadIn - data.notesData [0].timeAppear : 0f;
		}

		static float Seconds (long tick, List<TempoEvent> tempos, int ticksPerQuarter)
		{
			// The count starts at the MIDI default of 500000 microseconds per quarter. With 480
			// ticks per quarter and a change to 250000 at tick 960, tick 1440 comes to 1.0 + 0.25
			// = 1.25 s.
			double seconds = 0, lastTick = 0, microsPerQuarter = 500000;
			foreach (TempoEvent t in tempos) {
				if (t.AbsoluteTime >= tick) {
					break;
				}
				seconds += (t.AbsoluteTime - lastTick) * microsPerQuarter / ticksPerQuarter / 1e6;
				lastTick = t.AbsoluteTime;
				microsPerQuarter = t.MicrosecondsPerQuarterNote;
			}
			return (float)(seconds + (tick - lastTick) * microsPerQuarter / ticksPerQuarter / 1e6);
		}
	}
}
