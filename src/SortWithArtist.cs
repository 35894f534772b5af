/*
 * Orders songs by singer, then by song name, both ignoring case with ordinal comparison.
 */
using System;
using System.Collections.Generic;

public class SortWithArtist : IComparer<SongDataModel>
{
	public int Compare(SongDataModel x, SongDataModel y)
	{
		int result = string.Compare(x.Singer, y.Singer, StringComparison.OrdinalIgnoreCase);
		return result != 0 ? result : string.Compare(x.Namesong, y.Namesong, StringComparison.OrdinalIgnoreCase);
	}
}
