/*
 * Event kinds for notes; only a note touch is defined.
 */
namespace Caltevia.game.MagicPiano.Events {
	public enum NoteEvent {
		NoteTouched,
	};
}
