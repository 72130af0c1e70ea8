// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV4, EventHitBuilder): no service here,
// each event is printed as "analytics: CATEGORY ACTION".
using System;
using UnityEngine;

public class EventHitBuilder
{
	internal string category, action;
	public EventHitBuilder SetEventCategory (string eventCategory) { category = eventCategory; return this; }
	public EventHitBuilder SetEventAction (string eventAction) { action = eventAction; return this; }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void LogEvent (EventHitBuilder builder) { Console.WriteLine ("analytics: " + builder.category + " " + builder.action); }
}
