/*
 * Logs game events to the Unity console through one shared instance, with each message prefixed by
 * "Analytics:".
 */
using UnityEngine;

namespace Caltevia.Analytics
{
	public class AnalyticsHelper
	{
		public static readonly AnalyticsHelper Instance = new AnalyticsHelper();

		public void LogLevelStarted(string level)
		{
			Debug.Log("Analytics: level started " + level);
		}

		public void LogOpenScene(string scene)
		{
			Debug.Log("Analytics: open scene " + scene);
		}

		public void LogGameOpened()
		{
			Debug.Log("Analytics: game opened");
		}
	}
}
