/*
 * Boots the game, then prints Game.Do's answer to each input line until input ends.
 */
using System;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		Game.Boot();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.Write(Game.Do(line));
		}
		Application.Quit();
		return 0;
	}
}
