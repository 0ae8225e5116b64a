// Stand-in for Google Analytics for Unity (GoogleAnalyticsV4): keeps and prints each hit; sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	/// <summary>Every hit in the order logged, e.g. "LogEvent(Stage Clear, Chapter1, dummy, 2)".</summary>
	public List<string> logged = new List<string>();
	/// <summary>How many of the logged hits DispatchHits has sent.</summary>
	public int dispatched;

	public void LogScreen(string title)
	{
		log("LogScreen(" + title + ")");
	}

	public void StartSession()
	{
		log("StartSession()");
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		log("LogEvent(" + eventCategory + ", " + eventAction + ", " + eventLabel + ", " + value + ")");
	}

	public void DispatchHits()
	{
		Debug.Log("GoogleAnalyticsV4: DispatchHits, " + (logged.Count - dispatched) + " hit(s)");
		dispatched = logged.Count;
	}

	void log(string hit)
	{
		logged.Add(hit);
		Debug.Log("GoogleAnalyticsV4: " + hit);
	}
}
