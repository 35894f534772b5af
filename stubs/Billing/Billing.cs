// Stand-in for the app store's billing: always answers unpaid, and nothing is owned.
using System;
using System.Collections.Generic;

public static class Billing
{
	public static void Purchase(string productId, Action<bool> paid)
	{
		paid(false);
	}

	public static void Restore(Action<List<string>> ownedIds)
	{
		ownedIds(new List<string>());
	}
}
