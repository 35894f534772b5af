// Stand-in for the app store's billing: answers unpaid and nothing owned; only tests set testPaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Billing
{
	// Test-only: when true, Purchase answers paid and Restore returns the ids bought.
	public static bool testPaid;
	static readonly List<string> bought = new List<string>();

	static Billing() { EngineHost.Resetting += () => { testPaid = false; bought.Clear(); }; }

	public static void Purchase(string productId, Action<bool> paid)
	{
		if (testPaid && !bought.Contains(productId)) bought.Add(productId);
		paid(testPaid);
	}

	public static void Restore(Action<List<string>> ownedIds)
	{
		ownedIds(testPaid ? new List<string>(bought) : new List<string>());
	}
}
