// Stand-in for the outside banner and interstitial ad plugins (the AdBinding / AdManager banner
// plugin and the IDAdsManager mediation component): only what the game calls. Not their code.
// No ad is fetched or drawn: the stand-in keeps whether a banner is shown (only online, as a banner
// shows only when an ad arrives), raises the banner's show/hide event, and writes one line to
// standard output for each change.
using System;
using UnityEngine;

public static class AdBinding
{
	private static bool bannerShown;
	private static bool hideShowEvents;

	/// <summary>
	/// Shows a banner when none is shown (prints "[ads] banner shown" and, while hide/show events
	/// are on, raises AdManager.adViewDidChange(true)). With a banner already shown it does nothing.
	/// Offline no ad arrives: it prints "[ads] no banner ad offline" and the banner stays hidden.
	/// </summary>
	public static void createAdBanner(bool bannerOnBottom)
	{
		if (bannerShown)
		{
			return;
		}
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			DeviceLog.Line("[ads] no banner ad offline");
			return;
		}
		bannerShown = true;
		DeviceLog.Line("[ads] banner shown");
		if (hideShowEvents)
		{
			AdManager.Raise(true);
		}
	}

	/// <summary>
	/// Hides the shown banner (prints "[ads] banner hidden" and, while hide/show events are on,
	/// raises AdManager.adViewDidChange(false)). With no banner shown it does nothing and raises
	/// nothing, so a handler may call it again safely.
	/// </summary>
	public static void destroyAdBanner()
	{
		if (!bannerShown)
		{
			return;
		}
		// The state changes before the event, so a handler that destroys again finds nothing.
		bannerShown = false;
		DeviceLog.Line("[ads] banner hidden");
		if (hideShowEvents)
		{
			AdManager.Raise(false);
		}
	}

	/// <summary>Turns the AdManager.adViewDidChange events on or off (off at first).</summary>
	public static void fireHideShowEvents(bool shouldFire)
	{
		hideShowEvents = shouldFire;
	}
}

public static class AdManager
{
	/// <summary>Raised with true when a banner is shown and false when it is hidden.</summary>
	public static event Action<bool> adViewDidChange;

	internal static void Raise(bool shown)
	{
		Action<bool> handler = adViewDidChange;
		if (handler != null)
		{
			handler(shown);
		}
	}
}

/// <summary>
/// The ad mediation component. Nobody has paid to remove ads, so ads are always allowed.
/// </summary>
public class IDAdsManager : MonoBehaviour
{
	public static IDAdsManager instance;

	private bool interstitialRequested;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>Always true: there is no purchase that removes ads.</summary>
	public bool AdsAllowed()
	{
		return true;
	}

	/// <summary>Asks for an interstitial to be ready (prints "[ads] interstitial requested").</summary>
	public void RequestInterstital()
	{
		interstitialRequested = true;
		DeviceLog.Line("[ads] interstitial requested");
	}

	/// <summary>
	/// Shows the requested interstitial (prints "[ads] interstitial shown") and uses it up; with
	/// none requested it does nothing.
	/// </summary>
	public void DisplayInterstitial()
	{
		if (!interstitialRequested)
		{
			return;
		}
		interstitialRequested = false;
		DeviceLog.Line("[ads] interstitial shown");
	}
}
