// Stand-in for the Umeng analytics plugin: records the session calls and events and logs them.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
	public static class Analytics
	{
		public static string AppKey = "", ChannelId = "";
		public static List<string> Records = new List<string>();

		static void Record(string s) { Records.Add(s); Debug.Log("Umeng " + s); }
		public static void onResume(string appKey, string channelId) { Record("onResume"); }
		public static void onPause() { Record("onPause"); }
		public static void onKillProcess() { Record("onKillProcess"); }
		public static void Event(string eventId, string label) { Record("event " + eventId + " " + label); }
	}
}
