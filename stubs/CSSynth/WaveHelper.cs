// Stand-in for CSSynth's WaveHelper: the kinds of chunk in a wave file.
namespace CSSynth.Wave
{
	public static class WaveHelper
	{
		public enum WaveChunkType { Unknown, Master, Format, Fact, Data }
	}
}
