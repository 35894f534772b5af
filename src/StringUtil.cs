/*
 * Strips diacritics by decomposing, dropping non-spacing marks and recomposing; đ and Đ have no
 * decomposition, so they are mapped to d and D, and "Đường" becomes "Duong".
 */
using System.Globalization;
using System.Text;

public static class StringUtil
{
	public static string RemoveSign4VietnameseString(string str)
	{
		StringBuilder sb = new StringBuilder();
		foreach (char c in str.Normalize(NormalizationForm.FormD))
		{
			if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
			{
				sb.Append(c == 'đ' ? 'd' : (c == 'Đ' ? 'D' : c));
			}
		}
		return sb.ToString().Normalize(NormalizationForm.FormC);
	}
}
