// Stand-in for Prime31's Flurry analytics plugin: only what the game calls. Not Prime31's code.
// Nothing is sent anywhere: each event is written as one line to standard output.
public static class FlurryAnalytics
{
	/// <summary>Prints: [analytics] eventName</summary>
	public static void logEvent(string eventName)
	{
		DeviceLog.Line("[analytics] " + eventName);
	}

	/// <summary>Prints: [analytics] eventName (the timed flag changes nothing here).</summary>
	public static void logEvent(string eventName, bool isTimed)
	{
		DeviceLog.Line("[analytics] " + eventName);
	}
}
