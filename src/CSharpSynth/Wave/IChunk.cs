/*
 * A wave chunk that reports its type, its ID string and its size.
 */
namespace CSharpSynth.Wave {
	public interface IChunk {
		WaveHelper.WaveChunkType GetChunkType();
		string GetChunkId();
		int GetChunkSize();
	}
}
