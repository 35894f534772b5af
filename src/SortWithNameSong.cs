/*
 * Orders songs by name, ignoring case with ordinal comparison.
 */
using System;
using System.Collections.Generic;

public class SortWithNameSong : IComparer<SongDataModel>
{
	public int Compare(SongDataModel x, SongDataModel y)
	{
		return string.Compare(x.Namesong, y.Namesong, StringComparison.OrdinalIgnoreCase);
	}
}
