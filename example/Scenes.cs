public static partial class Scenes
{
	/// <summary>
	/// This is set on the first RegisterAll, so later calls return before any builder is registered
	/// a second time.
	/// </summary>
	static bool registered;

	public static void RegisterAll()
	{
		if (registered)
		{
			return;
		}
		registered = true;
		RegisterFlow();
		RegisterSongBook();
		RegisterPlay();
		RegisterResults();
		RegisterDaily();
		RegisterPiano();
	}

	static partial void RegisterFlow();
	static partial void RegisterSongBook();
	static partial void RegisterPlay();
	static partial void RegisterResults();
	static partial void RegisterDaily();
	static partial void RegisterPiano();
}
