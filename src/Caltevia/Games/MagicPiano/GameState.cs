/*
 * Whether a round is playing, finished or paused, with Playing as 0.
 */
namespace Caltevia.Games.MagicPiano {
	public enum GameState {
		Playing,
		Finished,
		Paused
	};
}
