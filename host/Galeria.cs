// The scene "Galeria" built in C#: the pot rebuilt from "Gallery Dzban", the turning camera, the photo
// buttons, the background switcher and the Hand tutorial. Art is a blank placeholder.
using UnityEngine;
using static Build;

static class Galeria
{
	/// <summary>
	/// GuiCamera runs before the pages so that guiCam and handler exist to be wired.
	/// Catalogue.Mails runs inside the Items call because Items needs the MailBox. The two pages
	/// are handed to GalleryMenu, which is wired near the end.
	/// </summary>
	public static void BuildScene()
	{
		// The main camera sits 15 units in front of a pivot 1.5 high. GalleryCameraControl goes on
		// the pivot and gets the camera object; the Hand below is given this same control.
		GameObject pivot = Obj("GalleryPivot", null, 0, 1.5f, 0);
		GameObject camGo = Obj("Main Camera", pivot, 0, 0, -15);
		camGo.tag = "MainCamera";
		Camera mainCam = Add<Camera>(camGo);
		mainCam.fieldOfView = 30f;
		GalleryCameraControl control = Add<GalleryCameraControl>(pivot);
		control.TheCamera = camGo;

		GameObject gui = Obj("GUI", null, 0, 100, 0, GuiLayer);
		Camera guiCam = GuiCamera(out GameObject handler);

		Catalogue.Saves();
		Catalogue.Items(Catalogue.Mails());
		Sounds sounds = Add<Sounds>(Obj("Sounds", null));
		sounds.PhotoShot = Sound(Obj("PhotoShot", sounds.gameObject));
		Baking();

		Pot();

		Theme2 theme = Add<Theme2>(Obj("Theme2", null));
		// The background quad is 15 units behind the origin, opposite the camera at -15. Theme2
		// gets it together with three texture names.
		theme.Background = Look(Obj("Background", null, 0, 2, 15), "Background");
		theme.TeksturyNames = new string[] { "gallery_garden", "gallery_museum", "gallery_kitchen" };

		// Index 0 and 1 place the two pages at x 0 and x 10 under the GUI root. Both have
		// DzbanekCentrum set.
		MenuPage controlPage = Page(gui, "GUI-GalleryControl", MenuState.GalleryControl, 0, true);
		MenuPage framePage = Page(gui, "GUI-GalleryPhotoFrame", MenuState.GalleryPhotoFrame, 1, true);
		Add<IconGlueMaster>(controlPage.gameObject).GUICamera = guiCam;
		Add<IconGlueMaster>(framePage.gameObject).GUICamera = guiCam;
		GameObject c = controlPage.gameObject;
		GameObject take = Btn(c, Buttons.TakePhoto, "ID_TAKE_PHOTO", 0, -2.05f);
		GameObject album = Btn(c, Buttons.TakePhoto2, "ID_SAVE_ALBUM", 1.1f, -1.6f);
		// With a null text id, Btn adds no label to the share button.
		GameObject share = Btn(c, Buttons.SharePhoto, null, 1.1f, -1.2f);
		Btn(c, Buttons.ChangeBackground, "ID_BACKGROUND", -1.1f, -2.05f);
		GameObject exit = Btn(c, Buttons.ExitGallery, "ID_EXIT", -1.1f, 2.05f);
		GameObject f = framePage.gameObject;
		Btn(f, Buttons.AcceptPhoto, "ID_OK", 1.1f, -2.05f);
		Btn(f, Buttons.DiscardPhoto, "ID_BACK", -1.1f, -2.05f);
		GameObject thePhoto = Obj("ThePhoto", f, 0, 0.2f, 0, GuiLayer);
		Quad(thePhoto, 2.4f, 2.4f);

		// The flash quad is a child of the camera handler, 1 unit along z from the GUI camera. It
		// therefore follows that camera from page to page.
		GameObject fader = Obj("FlashFade", handler, 0, 0, 1, GuiLayer);
		Quad(fader, 4f, 6f);
		GalleryScreenFader flash = Add<GalleryScreenFader>(fader);

		// As a child of the main camera it shares that camera's place and view. It starts
		// disabled.
		Camera shootCam = Add<Camera>(Obj("PhotoShootCamera", camGo));
		shootCam.enabled = false;

		GameObject menuGo = Obj("GalleryMenu", null);
		FadeClips(menuGo, typeof(GalleryMenu), "Gallery Fade In", "Gallery Fade Out");
		GalleryMenu gm = Add<GalleryMenu>(menuGo);
		gm.FadeMaterials = new Material[] { Mat("Fade") };
		gm.ControlPage = controlPage;
		gm.PhotoFramePage = framePage;
		gm.AktywneMenu = controlPage;
		gm.GUICameraHandler = handler;
		gm.GUICamera = guiCam;
		gm.ExitButton = exit;
		gm.PhotoAlbumButton = album;
		gm.PhotoShareButton = share;
		gm.PhotoShootCamera = shootCam;
		gm.ThePhoto = thePhoto;
		gm.FlashFade = flash;
		gm.MainCamera = mainCam;
		// The tutorial target is the quad of the take-photo button.
		gm.SuperTutorialTarget = take.GetComponent<FastGUITextureC>();

		// The tutorial hand drags once across the screen: press, move, release, hide.
		GameObject handGo = Obj("Hand", c, 0, 0, -0.2f, GuiLayer);
		Quad(handGo, 0.5f, 0.5f);
		// Each hand clip has one event at its own end time. Only HandMotion1 moves the hand,
		// sliding localPosition.x from 0 to 1 over its 1 s.
		AnimationClip move = Clip("HandMotion1", 1f, 1f, "HandMotion1End");
		move.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, 0, 1, 1));
		Anim(handGo, Clip("HandMotion0", 0.5f, 0.5f, "HandMotion0End"), move,
			Clip("HandMotion2", 0.3f, 0.3f, "HandMotion2End"), Clip("HandMotion3", 0.5f, 0.5f, "HandMotion3End"));
		Hand hand = Add<Hand>(handGo);
		hand.touchPoint = Obj("TouchPoint", handGo, 0, 0, 0, GuiLayer);
		hand.finger1 = Tex("finger up", 4, 4);
		hand.finger2 = Tex("finger down", 4, 4);
		hand.camCotrl = control;
		hand.speed = 10f;
	}

	/// <summary>
	/// The gallery pot is Build.Pot with an empty mesh of seven bind poses. LoaderGalerii is wired
	/// to every part of that body. It also gets its own colour texture and the material of a
	/// GlinaMaterial object under the pot root.
	/// </summary>
	static void Pot()
	{
		PotBody body = Build.Pot(PotMesh("pot mesh", Pottery.ControlPoints), Pottery.ControlPoints);
		// ShadowControl sits on the shadow object and LoaderGalerii holds it. It takes the same
		// values, 0.2 and 1, that Pottery gives its Picker.
		ShadowControl sc = Add<ShadowControl>(body.shadow);
		sc.ShadowOffset = 0.2f;
		sc.ShadowNachylenie = 1f;

		LoaderGalerii l = Add<LoaderGalerii>(Obj("LoaderGalerii", null));
		l.shadow = sc;
		l.MeshZFreezowany = body.freezed;
		l.MeshFilterDzbanka = body.skin;
		l.Freezed = body.skinned;
		l.Shadow = body.shadow.transform;
		l.PunktyKontrolne = body.points;
		l.TeksturaKolorow = Tex("TeksturaKolorow", 8, 64);
		l.GlinaMaterial = Look(Obj("GlinaMaterial", body.root), "Glina").sharedMaterial;
		l.Stripes = body.stripes;
	}
}
