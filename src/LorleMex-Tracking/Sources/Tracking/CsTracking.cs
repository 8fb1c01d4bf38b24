using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorleMex
{
	// Usage tracking: writes each event and its parameters to the debug log. Nothing is sent anywhere.
	public class CsTracking
	{
		public static void LogEvent(CsTrackingEvents trackingEvent)
		{
			LogEvent(trackingEvent, new Dictionary<Enum, string>());
		}

		public static void LogEvent(CsTrackingEvents trackingEvent, Dictionary<Enum, string> parameters)
		{
			string line = "tracking " + trackingEvent;
			foreach (KeyValuePair<Enum, string> parameter in parameters)
			{
				line += " " + parameter.Key + "=" + parameter.Value;
			}
			Debug.Log(line);
		}
	}
}
