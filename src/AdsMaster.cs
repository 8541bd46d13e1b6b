/*
 * Shows or hides a single ad banner per menu page and eases the static screenScale toward the
 * share of screen height left once a banner is showing. Start keeps the first instance as a
 * persistent singleton and picks iPad or iPhone unit IDs. showOnPage maps a MenuState to
 * setVisible, which destroys or creates the banner through AdBinding. The
 * AdManager.adViewDidChange event then sets adDisplayed and the target scale, and Update smooths
 * screenScale toward that target every frame.
 */
using UnityEngine;
using System;

public class AdsMaster : MonoBehaviour {
	
    public static AdsMaster instance;
    private bool isiPad;
    private bool shiftIcons;
    private string mediationModeling;
    private string mediationAuction;
	
	public static float screenScale = 1;
	public static float systemVersion= 3;
	
    private string mediationModelingIPAD = "YOUR_ADMOB_IPAD_UNIT_ID";
    private string mediationModelingIPHONE = "YOUR_ADMOB_IPHONE_UNIT_ID";
    private string mediationAuctionIPAD = "YOUR_ADMOB_IPAD_UNIT_ID";
    private string mediationAuctionIPHONE = "YOUR_ADMOB_IPHONE_UNIT_ID";
	
    public static bool adDisplayed;
    private string ad_activatedID= string.Empty;
    private float targetScreenScale = 1;
    private float scaleVelocity;
		
	void Awake()
	{
		// Turns a version string such as "5.1" into 5 + 1*0.1 = 5.1; with three parts, as in
		// "6.1.3", only the first two count. A part that int.Parse rejects falls back to 3.
		string[] ss= iPhoneSettings.systemVersion.Split('.');
		systemVersion=3;
		try{
			if (ss.Length>1)
			{
				systemVersion= int.Parse(ss[0]);
				systemVersion+= int.Parse(ss[1])*.1f;
			}
			else if (ss.Length>0)
			{
				systemVersion= int.Parse(ss[0]);
			}
		}
		catch{ systemVersion=3; }
		
	}
	

    // Use this for initialization
	void Start () {
		// A second copy destroys itself, so instance and the banner state stay with the first one
		// loaded, which DontDestroyOnLoad keeps across scenes.
		if (instance != null)
		{
            Destroy(gameObject);
            return;
		}
		
        instance = this;
        isiPad = SystemInfo.deviceName.Contains("iPad");
        if( isiPad )
        {
            mediationModeling = mediationModelingIPAD;
            mediationAuction = mediationAuctionIPAD;
        }
        else
        {
            mediationModeling = mediationModelingIPHONE;
            mediationAuction = mediationAuctionIPHONE;
        }
		
		AdBinding.fireHideShowEvents(true);
        DontDestroyOnLoad (gameObject);
	}
	public void showOnPage(MenuState aMenuState)
    {
        // Burn and Modeling share one unit ID, so moving between them leaves the banner up, and
        // only these two set shift_icons so that the banner reduces screenScale. Auction shows a
        // banner without shifting, and every other state removes it.
        switch( aMenuState )
        {
            case MenuState.Auction:         setVisible(mediationAuction, false); break;
            case MenuState.EmailBox:        setVisible(null, false); break;
            case MenuState.Burn:            setVisible(mediationModeling, true); break;
            case MenuState.Modeling:        setVisible(mediationModeling, true); break;
            case MenuState.PhotoPage:       setVisible(null, false); break;
            case MenuState.Collection:      setVisible(null, false); break;
            default:                        setVisible(null, false); break;
        }
    }
	
	private void setVisible(string unitID, bool shift_icons)
    {
        // Stored before the ads check so GetBannerHeight reflects the current page even when ads
        // are not allowed.
        shiftIcons = shift_icons;

        if( IDAdsManager.instance && !IDAdsManager.instance.AdsAllowed())
        {
			return;
        }

        // Asking again for the active ID does nothing, so the same banner is not destroyed and
        // recreated. A different non-null ID replaces the old banner: it is destroyed before a new
        // one is created.
        if( ad_activatedID == unitID ) return;
        if( unitID == null ) HideAds();
		
		if( unitID != null ) {			
			HideAds();
			AdBinding.createAdBanner(false);
		}
		
        ad_activatedID = unitID;
    }
	
	void OnEnable()
	{
		AdManager.adViewDidChange+= adViewDidChange;
		
	}
	
	void OnDisable()
	{
		AdManager.adViewDidChange-= adViewDidChange;
	}
	
	private void adViewDidChange(bool show)
	{
		// On show, the target drops by the banner's share of the screen height, e.g. about 0.104
		// on a 640×960 portrait iPhone; it stays 1 when shiftIcons is false.
		if (show)
		{
			adDisplayed= true;
			targetScreenScale = 1.0f - GetBannerHeight();
		}
		else
		{
			// The banner is gone, so the next request for it creates it again.
			adDisplayed= false;
			ad_activatedID= null;
            HideAds();
		}
	}

    private void HideAds()
    {
		AdBinding.destroyAdBanner();
		
        targetScreenScale = 1;
    }

    /// <summary>
    /// Returns the banner height as a fraction of Screen.height by scaling a fixed height by screen
    /// width over a reference width. Portrait iPhone 640×960: round(50*640/320)=100, 100/960≈0.104.
    /// Landscape iPhone 960×640: round(32*960/480)=64, 64/640=0.1. Portrait iPad 768×1024:
    /// 66/1024≈0.064.
    /// </summary>
    private float GetBannerHeight()
    {
        if (!shiftIcons)
            return 0;

        float bannerHeight = 0;
        if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {
            if (isiPad)
                bannerHeight = Mathf.Round(66 * Screen.width / 768.0f) / Screen.height;
            else
                bannerHeight = Mathf.Round(50 * Screen.width / 320.0f) / Screen.height;
        }
        else
        {
            if (isiPad)
                bannerHeight = Mathf.Round(66 * Screen.width / 1024.0f) / Screen.height;
            else
                bannerHeight = Mathf.Round(32 * Screen.width / 480.0f) / Screen.height;
        }
        return bannerHeight;
    }

	void Update ()
	{
		// screenScale is static so other scripts can read the smoothed value; SmoothDamp settles
		// in about 0.15 s and carries its velocity between frames in scaleVelocity.
		screenScale = Mathf.SmoothDamp(screenScale, targetScreenScale, ref scaleVelocity, 0.15f);
	}
}
