/*
 * Three ranks numbered 2 to 4 rather than from zero.
 */
namespace Caltevia.Games.MagicPiano {
	public enum Rank {
		Easy = 2,
		Medium = 3,
		Hard = 4,
	};
}
