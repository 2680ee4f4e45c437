// Stand-in for the AppsFlyer SDK (global AppsFlyer class): records what it is given.
using System.Collections.Generic;

public class AppsFlyer
{
	public static List<string> DevKeys = new List<string>();
	public static List<string> AppIds = new List<string>();
	public static List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void init(string devKey) { DevKeys.Add(devKey); }
	public static void setAppID(string appId) { AppIds.Add(appId); }

	// A copy, since the caller clears and reuses its dictionary.
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, new Dictionary<string, string>(eventValues)));
	}
}
