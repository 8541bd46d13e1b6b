// Stand-in for Prime31's Sharing plugin: only what the game calls. Not Prime31's code.
// Nothing is shared: the call writes one line to standard output saying what it was asked.
public static class SharingBinding
{
	/// <summary>Prints: [device] share: "item" "item"...</summary>
	public static void shareItems(string[] items)
	{
		string line = "[device] share:";
		if (items != null)
		{
			foreach (string item in items)
			{
				line += " \"" + item + "\"";
			}
		}
		DeviceLog.Line(line);
	}
}
