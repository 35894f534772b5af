// Stand-in for CSharpSynth's WaveHelper: the kinds of chunk in a wave file.
namespace CSharpSynth.Wave
{
	public static class WaveHelper
	{
		public enum WaveChunkType { Unknown, Master, Format, Fact, Data }
	}
}
