// Stand-in for the analytics plug-in's GoogleAnalyticsV3 component: nothing is sent anywhere;
// each event is printed and kept in events.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
	public static List<string> events = new List<string>();

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) {
		string logged = "Analytics: " + eventCategory + " | " + eventAction + " | " + eventLabel + " | " + value;
		events.Add(logged);
		Debug.Log(logged);
	}
}
