/*
 * Static store helpers: a song counts as free when its ruby price is 0, and a comma-separated id
 * string is trimmed, split and passed to StoreHelper to mark those items bought.
 */
using System.Collections.Generic;
using Caltevia.MagicPiano.Store;
using System;

public static class StoreControl
{
	public static bool buyVIP = false;


	public static bool CheckFreeSong (SongDataModel song)
	{
		return song.Priceruby == 0;
	}

	public static string[] MarkItemAsPurchased (string s)
	{
		//check null
		if (s != null) {
			var stringArray = s.Trim ().Split (',');
			List<string> listId = new List<string> (stringArray);
			StoreHelper.Instance.MarkItemAsPurchased (listId);
			return stringArray;
		} else {
			return null;
		}
	}
}
