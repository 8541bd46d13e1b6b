/*
 * Runs the gallery scene: it fades in from black, routes button presses to the current page,
 * switches pages, renders the pot through a separate camera into photos, and returns to the
 * Pottery scene. A page switch is a three-step handshake: SwithTo starts the outgoing animation,
 * onWylotEnd moves the GUI camera to the new page, and onWlotEnd makes it active and sets
 * menu_state, which HandleButton reads to pick a handler. Photos go through a temporary render
 * texture that is read into a Texture2D and written as PNG. A shared image file is deleted shortly
 * after the app resumes.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class GalleryMenu : MonoBehaviour {
    [HideInInspector]public eMenuPages selectedPage;
    /// <summary>
    /// Set in Awake; a second instance replaces the first and only logs a message.
    /// </summary>
    public static GalleryMenu instance;

    public Material[] FadeMaterials;
    public float Fade;

    public MenuState menu_state;
    public MenuState next_menu_state;
    bool menu_is_being_switched = false;
    public MenuPage ControlPage;
    public MenuPage PhotoFramePage;

    public MenuPage AktywneMenu;
    MenuPage TargetMenu;

    /// CAMERA
    public GameObject GUICameraHandler;
	public Camera GUICamera;

	/// BUTTONS
	public GameObject ExitButton;
	public GameObject PhotoAlbumButton;
	public GameObject PhotoShareButton;

	/// PHOTOTAKING
	public Camera PhotoShootCamera;
    public GameObject ThePhoto;
    // is photo obligatory (when exiting after cooking)
    bool ObligatoryPhoto = false;
    // fed away
    public GalleryScreenFader FlashFade;

    public Camera MainCamera;


	/// SUPER TUTORIAL
    Button button;
    bool buttonPressed = false;
    bool wait = false;

    int super_tutorial_step;
    public FastGUITextureC SuperTutorialTarget;

    IconGlueMaster[] GlueMasters;

	/// <summary>
	/// Path of the last image written by sharePhoto; _CleanShare deletes it after the app resumes.
	/// </summary>
	string shared_image_path = string.Empty;
    
    void Awake() 
    {
        if (instance != null)
            Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
        instance = this;

        menu_is_being_switched = false;

        // Only step 5 makes the tutorial target blink in Update.
        super_tutorial_step = PlayerPrefs.GetInt("SuperTutorialStep", 0);

        // just in case NOT in play mode
        GlueMasters = (IconGlueMaster[])Object.FindObjectsOfType(typeof(IconGlueMaster));
    }

	// Use this for initialization
	void Start () {
        Fade = 0;

		// Mode 0 makes the photo obligatory and hides the exit button, which also disables Escape,
		// since Update checks that the button is active.
		if(PlayerPrefs.GetInt("Gallery Mode",0) == 0)
		{
			ObligatoryPhoto=true;
			ExitButton.SetActiveRecursively(false);
		}

		// Turns an OS version such as "7.0" into 7.0. If parsing throws, the value set so far
		// stays, which is 3 when the first part fails.
		string[] version_str=(UnityEngine.iPhoneSettings.systemVersion).Split('.');
		float version=3f;
		try{
			if(version_str.Length>1)
			{
				version=int.Parse(version_str[0]);
				version+=int.Parse(version_str[1])*0.1f;
			}
			else if(version_str.Length>0)
				version=int.Parse(version_str[0]);
		}
		catch{}

		if(PlayerPrefs.GetInt("Gallery Mode",0) == 1)
		{
			if(version>=6f)
			{
				PhotoAlbumButton.SetActive(false);
				PhotoShareButton.SetActive(true);
			}
			else
			{
				PhotoAlbumButton.SetActive(true);
				PhotoShareButton.SetActive(false);
			}
			
		}
		else
		{
			PhotoAlbumButton.SetActive(false);
			PhotoShareButton.SetActiveRecursively(false);
		}

		PhotoShareButton.SetActive(false);

		// The mode is reset here, so the next entry to this scene falls back to obligatory photo
		// unless the preference is set to 1 again before loading.
		PlayerPrefs.SetInt("Gallery Mode", 0);

        // Start with control
		next_menu_state = ControlPage.IdentyfikatorMenu;
        // Only the target is set here; menu_state and AktywneMenu change when onWlotEnd runs.
        TargetMenu = ControlPage;
        
        // Fadeout animation
        animation.Play("Gallery Fade Out");
        
        // Move GUI camera to destination page
        MoveGUICamera(TargetMenu);
        
        // Screen faded
        FlashFade.FadeOut(0.4f);

    }
	
	// Update is called once per frame
	void Update () {
        // Fade is written into the alpha of every fade material each frame, so a change to Fade
        // shows on the next Update.
        setFade(Fade);
        
        // exit gallery
        if (Input.GetKeyUp(KeyCode.Escape) && ExitButton.active)
        {
            HandleButton(Buttons.ExitGallery);
        }
        
        // super tutorial blink
        if (super_tutorial_step == 5 && SuperTutorialTarget != null)
            SuperTutorialTarget.UpdateColors((Mathf.Sin(Time.time * 6) / 2f) + 0.5f);

    }

    void waitOver()
    {
        wait = false;
    }

    #region HANDLING USER INPUT
    public void HandleButton(Buttons button_id)
    {
        // Buttons go to the handler of the committed page; states other than these two ignore
        // input.
        switch (menu_state)
        {
            case MenuState.GalleryControl:
                HandleControlPage(button_id);
                break;
            case MenuState.GalleryPhotoFrame:
                HandlePhotoFrame(button_id);
                break;
        }

    }

    private void HandleControlPage(Buttons button_id)
    {
        if (button_id == Buttons.ExitGallery)
        {
            // The fade starts at once, and GotoCollection adds its own 0.5 s wait, so the scene
            // loads about 1 s after the press.
            FlashFade.FadeIn(0);
            Invoke("GotoCollection", 0.5f);
        }
        else if (button_id == Buttons.TakePhoto)
        {
            // Flash ends by calling GotoCollection, so taking a photo also leads out of the
            // gallery once the flash finishes.
            Sounds.instance.PhotoShot.Play();
            FlashFade.Flash();
            MakePhoto();
            
            MainCamera.enabled = false;
        }
		else if (button_id == Buttons.TakePhoto2)
        {
            Sounds.instance.PhotoShot.Play();
            FlashFade.Flash();
            saveToPhotoAlbum();
            MainCamera.enabled = false;
        }
		else if (button_id == Buttons.SharePhoto)
        {
           // Runs as a coroutine because sharing waits frames for the file to appear.
           StartCoroutine(sharePhoto());
		}
		else if (button_id == Buttons.ChangeBackground)
        {
            Theme2.instance.nextTheme();
        }
    }

    private void HandlePhotoFrame(Buttons button_id)
    {
        if (button_id == Buttons.AcceptPhoto)
        {
            FlashFade.FadeIn(0);
            GotoCollection();
        }

        if (button_id == Buttons.DiscardPhoto)
        {
            // Returns to the control page through the full switch handshake and turns the main
            // camera back on.
            SwithTo(ControlPage, false);
            MainCamera.enabled = true;
        }
    }

    public void GotoCollection()
    {
        // Sets the "Start In Collection" preference before the Pottery scene loads 0.5 s later.
        PlayerPrefs.SetInt("Start In Collection", 1);
        Invoke("_GotoCollection", 0.5f);
    }

    public void _GotoCollection()
    {
        Application.LoadLevel("Pottery");
    }

	#endregion

	# region HANDLING MENU SWITCHES
	public void SwithTo(MenuPage next_menu, bool podmien)
    {
       
        // Stays true until onWlotEnd; menu_state also keeps the old page until then.
        menu_is_being_switched = true;
        
        next_menu_state = next_menu.IdentyfikatorMenu;
        TargetMenu = next_menu;
        
        animation.Stop();
        animation.Play("Gallery Fade In");

        // The outgoing page gets onWylot; the matching onWylotEnd and onWlotEnd calls are expected
        // to follow on this object.
        AktywneMenu.BroadcastMessage("onWylot", SendMessageOptions.DontRequireReceiver);
    }

    public void onWylotEnd()
    {
        animation.Stop();
        animation.Play("Gallery Fade Out");

        // The GUI camera jumps here while the fade-out animation plays, then the incoming page
        // gets onWlotStart.
        MoveGUICamera(TargetMenu);

        AktywneMenu.BroadcastMessage("onWylotEnd", SendMessageOptions.DontRequireReceiver);
        TargetMenu.BroadcastMessage("onWlotStart", SendMessageOptions.DontRequireReceiver);
    }

    public void onWlotEnd()
    {
        AktywneMenu = TargetMenu;
        
        menu_is_being_switched = false;

        menu_state = AktywneMenu.IdentyfikatorMenu;
        AktywneMenu.BroadcastMessage("onWlotEnd", SendMessageOptions.DontRequireReceiver);
    }
    #endregion
    #region MOVEGUICAMERA
    private void MoveGUICamera(MenuPage target)
    {
        // Turn Off movability of old glue masters
        if (Application.isPlaying)
        {
            // Turns off every glue master found in Awake so that only the target page's one
            // updates; the target must carry an IconGlueMaster.
            for (int i = 0; i != GlueMasters.Length; i++)
            {
                GlueMasters[i].UpdateMe = false;
            }
        }

        IconGlueMaster gm = target.GetComponent<IconGlueMaster>();
        gm.UpdateMe = true;


        // Update position
        Vector3 new_position = GUICameraHandler.transform.position;
        // Only x and y follow the page; the camera handler keeps its depth.
        new_position.x = target.transform.position.x;
        new_position.y = target.transform.position.y;
        GUICameraHandler.transform.position = new_position;
    }

    #endregion

    public void setFade(float fade)
    {
        Color c;
        for (int i = 0; i != FadeMaterials.Length; i++)
        {
            c = FadeMaterials[i].GetColor("_Color");
            c.a = fade;
            FadeMaterials[i].SetColor("_Color", c);
        }
    }

    #region PHOTO MAKING

    void MakePhoto()
    {
        // The photo camera renders once into a 256x256 temporary texture that is released after
        // readback.
        RenderTexture temp_rt = RenderTexture.GetTemporary(256, 256, 24);
        PhotoShootCamera.targetTexture = temp_rt;
        PhotoShootCamera.Render();

		// The PNG name comes from the "Gallery Dzban ID" preference, e.g. ID 3 gives "Dzban3.png"
		// under the master path.
		string FileName="Dzban"+PlayerPrefs.GetInt("Gallery Dzban ID").ToString()+".png";

        // render & save photo
        RenderTexture.active = temp_rt;

        // load picture
        Texture2D image = new Texture2D(temp_rt.width, temp_rt.height, TextureFormat.RGB24, false);
        
        // ReadPixels copies from RenderTexture.active, so the active texture must be set first and
        // cleared afterwards.
        image.ReadPixels(new Rect(0, 0, temp_rt.width, temp_rt.height), 0, 0);
        RenderTexture.active = null; // added to avoid errors 

        PhotoShootCamera.targetTexture = null;

        // The Texture2D is not destroyed here because ThePhoto's material keeps showing it.
        ThePhoto.renderer.material.SetTexture("_MainTex", image);

        RenderTexture.ReleaseTemporary(temp_rt);

        // save
        byte[] bytes = image.EncodeToPNG();
        // Write errors are swallowed; the photo still shows in the frame even if no file is saved.
        try
        {
			FileStream file = new FileStream(SaveGame.GetMasterPath() + FileName, FileMode.Create, FileAccess.Write);
            file.Write(bytes, 0, bytes.Length);
            file.Close();
        }
        catch (System.Exception)
        { }

        bytes = null;
    }


	void saveToPhotoAlbum() 
	{
		// Uses the current picture counter (default 1) without advancing it, so the name matches
		// the file sharePhoto would write next.
		int PictureNr=PlayerPrefs.GetInt("PictureName",1);
		string FileName="Pottery "+PictureNr.ToString()+".png";

		// Renders at a fixed 1024x768; unlike MakePhoto, file write errors here are not caught.
		RenderTexture temp_rt = RenderTexture.GetTemporary(1024, 768, 24);
        PhotoShootCamera.targetTexture = temp_rt;
        PhotoShootCamera.Render();

        // render & save photo
        RenderTexture.active = temp_rt;

        // load picture
        Texture2D image = new Texture2D(temp_rt.width, temp_rt.height, TextureFormat.RGB24, false);
        
        image.ReadPixels(new Rect(0, 0, temp_rt.width, temp_rt.height), 0, 0);
        RenderTexture.active = null;
        PhotoShootCamera.targetTexture = null;
        RenderTexture.ReleaseTemporary(temp_rt);

        // save
        byte[] bytes = image.EncodeToPNG();
        // The texture is only needed for encoding, so it is destroyed once the PNG bytes exist.
        Destroy(image);
		string path=SaveGame.GetMasterPath()+FileName;
		FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write);
        file.Write(bytes, 0, bytes.Length);
        file.Close();

		EtceteraBinding.saveImageToPhotoAlbum(SaveGame.GetMasterPath()+FileName);
	}

	#endregion

	IEnumerator sharePhoto(){
		// The counter advances right after its value is read, so each share writes a new "Pottery
		// N.png".
		int PictureNr=PlayerPrefs.GetInt("PictureName",1);
		string fileName="Pottery "+PictureNr.ToString()+".png";
		PictureNr++;
		PlayerPrefs.SetInt("PictureName",PictureNr);

		int h=720;
		// Height is fixed at 720 and width follows the screen aspect, e.g. a 1920x1080 screen
		// gives 1280x720.
		int w=(int)(h*((float)Screen.width/Screen.height));

		RenderTexture temp_rt = RenderTexture.GetTemporary(w, h, 24);
        PhotoShootCamera.targetTexture = temp_rt;
        PhotoShootCamera.Render();

        // render & save photo
        RenderTexture.active = temp_rt;

        // load picture
        Texture2D image = new Texture2D(temp_rt.width, temp_rt.height, TextureFormat.RGB24, false);
        
        image.ReadPixels(new Rect(0, 0, temp_rt.width, temp_rt.height), 0, 0);
        
        // save
        byte[] bytes = image.EncodeToPNG();
        Destroy(image);

		RenderTexture.active = null; // added to avoid errors 
		PhotoShootCamera.targetTexture = null;
		RenderTexture.ReleaseTemporary(temp_rt);

		string imagePath = Application.persistentDataPath;

		shared_image_path=imagePath + "/" + fileName;
		
		try
		{
			print("Save photo: "+shared_image_path);

			FileStream file = new FileStream(shared_image_path, FileMode.Create, FileAccess.Write);
			file.Write(bytes, 0, bytes.Length);
			file.Close();
		}
		catch (System.Exception e)
		{
		 	print("sharePhoto exception: "+e.Message);
		 	// A failed write ends the coroutine before anything is shared.
		 	yield break;
		}
		
		
		int frame=0;
		// Waits up to 300 frames, or 30 seconds' worth of frames when targetFrameRate is above 15,
		// e.g. 1800 at 60.
		int framesToWaitFor=300;
		if(Application.targetFrameRate>15)
			framesToWaitFor=30*Application.targetFrameRate;
		
		// The loop ends as soon as the file exists or the frame limit is reached; sharing goes
		// ahead in both cases.
		while(!System.IO.File.Exists(shared_image_path) && frame<framesToWaitFor)
		{
			yield return null;
			frame++;
		}
		print(frame+" - "+framesToWaitFor);
		
		yield return new WaitForEndOfFrame();
		SharingBinding.shareItems(new string[] { shared_image_path,"Look what I've designed with this cool app \"Let's Create! Pottery\" \n\n https://apps.example/pottery-app" });
	}

	void OnApplicationPause(bool pause) {
		// Runs on resume only; the half-second delay comes before the shared file is deleted.
		if(!pause)
		{
			Invoke("_CleanShare",0.5f);
		}	
	}

	void _CleanShare()
	{
		// Does nothing if no file exists at the stored path.
		if(System.IO.File.Exists(shared_image_path))
		{
		print("FILE DELETED!!");
			System.IO.File.Delete(shared_image_path);
		}
	}


}
