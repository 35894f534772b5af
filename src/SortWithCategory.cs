/*
 * Orders songs with the first named category first, the second next, then the other categories
 * alphabetically, each ignoring case, with the song name breaking ties.
 */
using System;
using System.Collections.Generic;

public class SortWithCategory : IComparer<SongDataModel>
{
	private static int Order(string category)
	{
		return category == "我的乐曲" ? 0 : (category == "新的乐曲" ? 1 : 2);
	}

	public int Compare(SongDataModel x, SongDataModel y)
	{
		int result = Order(x.Category) - Order(y.Category);
		if (result == 0)
		{
			result = string.Compare(x.Category, y.Category, StringComparison.OrdinalIgnoreCase);
		}
		return result != 0 ? result : string.Compare(x.Namesong, y.Namesong, StringComparison.OrdinalIgnoreCase);
	}
}
