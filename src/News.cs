/*
 * Shows a news banner whose image, link and version number each come from their own download
 * coroutine when the device has internet. After each download, updateTextureAndLink shows the
 * downloaded texture only once all three have succeeded, and otherwise the default texture. It
 * lights the exclamation sign when the version differs from the one saved under NewsVersion.
 * Clicking the banner opens the link, through the store sheet for numeric product ids, and
 * SetExclamation(false), directly or through newsRed, saves the version so the sign stays off.
 */
using UnityEngine;
using System.Collections;

public class News : MonoBehaviour {
	
	public static News instance;
	private WWW www;
	
	public Texture2D texture;
	public Texture2D defaultTexture;
	public int version;
	public string linkAddress;
	
	public bool test;
	
	void Awake()
	{
		instance = this;
		// When a version is already saved, seeding from it keeps the sign off until DownloadVer
		// replies.
		version = PlayerPrefs.GetInt("NewsVersion",0);
		
		if (test)
		{
			// With test set, the _TEST addresses replace the regular ones before Start uses them.
			PicAdress = PicAdress_TEST;
			VerAdress = VerAdress_TEST;
			LnkAdress = LnkAdress_TEST;
		}
	}
	
	public string PicAdress;
	public string VerAdress;
	public string LnkAdress;
	
	public string PicAdress_Android;
	public string VerAdress_Android;
	public string LnkAdress_Android;
	
	public string PicAdress_TEST;
	public string VerAdress_TEST;
	public string LnkAdress_TEST;
	
	void Start () {
		
		renderer.sharedMaterial.SetTexture("_MainTex",defaultTexture);
		
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			StartCoroutine( DownloadPic() );
			StartCoroutine( DownloadVer() );
			StartCoroutine( DownloadLnk() );
		}else{
			texture = null;
		}
	}
	
	
	public Camera camera;
	public GameObject ExclamationSign;
	
	void Update()
	{
	   if( Input.GetMouseButtonDown(0) ) {
			RaycastHit hit = new RaycastHit();
			// A click opens the link only after both the image and the link have downloaded.
			if( collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 100.0f) && texture != null && linkAddress != null)
			{
				EvBtnBannerPressed(linkAddress);
			}
		}
	}
		
	private void EvBtnBannerPressed ( string m_strURL  )
	{
		string strPID    = string.Empty;
		if( m_strURL.Contains("itunes.apple.com") || m_strURL.Contains("itms:") )
		{
			// For a URL ending in /id123?x=1, the span from the last /id to the first ? is /id123,
			// and removing /id leaves 123.
			int idxIdStart = m_strURL.LastIndexOf( "/id" );
			int idxIdEnd   = m_strURL.IndexOf( "?" );
			int idLen      = 0;
			
			// strip the product id off of url
			if ( idxIdStart > 0 )
			{
				if ( idxIdEnd > idxIdStart )
				{
					idLen          = idxIdEnd - idxIdStart;
				}
				else
				{
					idLen          = m_strURL.Length - idxIdStart;
				}
			}
			// Make sure that idLen is a valid length
			if ( idLen > 0 )
			{
				string strPidTemp  = m_strURL.Substring( idxIdStart, idLen );
				strPidTemp         = strPidTemp.Replace( "/id", string.Empty );
				long prodId        = 0;
				
				// only a numeric id is accepted
				if ( long.TryParse( strPidTemp, out prodId ) )
					strPID         = strPidTemp;
			}
			
		}
		// The store sheet is used only for a numeric id and when systemVersion is at least 6;
		// otherwise the whole URL goes to OpenURL.
		if( strPID != string.Empty && AdsMaster.systemVersion >= 6 )
		{
			StoreKitBinding.displayStoreWithProductId( strPID );
		}else{
			// invoke web browser or maps etc with the entire url
			Application.OpenURL( m_strURL );
		}
	}
	
	private IEnumerator DownloadPic()
	{
		// The current time is appended as a query value so the request URL changes between calls.
		www = new WWW(PicAdress+"?dummy="+Time.time);
		yield return www;
		if (www.error == null)
		{
			texture = www.texture;
		}else{
			texture = null;
			Debug.Log(www.error);
		}
		
		www = null;
		
		// Each of the three coroutines calls this when it finishes, so the last call sees all
		// results whatever order they finish in.
		updateTextureAndLink();
		
		yield return null;
	}
	
	private IEnumerator DownloadVer()
	{
		WWW www = new WWW(VerAdress+"?dummy="+Time.time);
		yield return www;
		if (www.error == null)
		{
			// A non-numeric reply gives -1, as a failed download does.
			if (!int.TryParse(www.text,out version))
				version = -1;
		} 
		else 
		{
			version = -1;
			Debug.Log(www.error);
		}
		
		www = null;
		
		updateTextureAndLink();
		
		yield return null;
	}
	
	private IEnumerator DownloadLnk()
	{
		WWW www = new WWW(LnkAdress+"?dummy="+Time.time);
		yield return www;
		if (www.error == null)
		{
			linkAddress = www.text;
		}else{
			linkAddress = null;
			Debug.Log(www.error);
		}
		
		www = null;
		
		updateTextureAndLink();
		
		yield return null;
	}
	
	private void updateTextureAndLink()
	{
		// The sign is cleared first and turned on again only when the check below passes.
		ExclamationSign.renderer.enabled = false;
		
		if (texture != null && linkAddress != null && version > -1)
		{
			renderer.sharedMaterial.SetTexture("_MainTex",texture);
			int savedVersion = PlayerPrefs.GetInt("NewsVersion",-1);
			if (version != savedVersion && Application.internetReachability != NetworkReachability.NotReachable)
			{
				SetExclamation(true);
			}
		}
		else
		{
			renderer.sharedMaterial.SetTexture("_MainTex",defaultTexture);
		}
	}
	
	public void SetExclamation(bool aEnabled)
	{
		ExclamationSign.renderer.enabled = aEnabled;
		if (!aEnabled)
		{
			PlayerPrefs.SetInt("NewsVersion",version);
		}
	}
	
	public void newsRed()
	{
		// Delays the clear by half a second.
		Invoke ("_newsRed",0.5f);
	}
	
	public void _newsRed()
	{
		// A failed or non-numeric version of -1 is never saved.
		if (instance.version != -1)
		{
			instance.SetExclamation(false);
		}
	}
}
