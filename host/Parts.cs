// The game's small GUI and effect parts on the pages of the scene "Pottery" that use them, and the
// editor-only PosterMaker and BugReporter. Art is a blank placeholder.
using UnityEngine;
using static Build;

static class Parts
{
	public static void Pottery(MenuPage main, MenuPage email, MenuPage burn, MenuPage about, MenuPage language, Camera guiCam, Camera mainCam)
	{
		// Main menu: Quit pinned to the top right corner, a logo to the top edge, press feedback on Create.
		Add<IconGlue>(main.transform.Find("QuitGame").gameObject).ParentDelta = new Vector2(1, 0);
		GameObject logo = Obj("Logo", main.gameObject, 0, 1.9f, 0, GuiLayer);
		Quad(logo, 2.2f, 0.6f);
		IconGlueX glue = Add<IconGlueX>(logo);
		glue.GUICamera = guiCam;
		glue.Vertical = eLepyVertical.Gora;
		GameObject create = main.transform.Find("Create").gameObject;
		Add<PushButton>(create).ButtonCollider = create.collider;

		// E-mail page: the nine-slice frame behind the mail.
		GameObject frame = Obj("MailFrame", email.transform.Find("MailRoot").gameObject, 0, 0.2f, 0.05f, GuiLayer);
		Look(frame, "MailFrame");
		BorderedGUI b = Add<BorderedGUI>(frame);
		b.Zaczepienie = BorderedGUI.eZaczepienie.Center;
		b.Wymiary = new Vector2(3f, 3.2f);
		b.BorderWidth = new Vector2(0.1f, 0.1f);
		b.BorderWidthUV = new Vector2(0.125f, 0.125f);
		b.UvWidth = new Vector2(1, 1);

		// Firing page: the spinner, the fire's power, the flame sprite, the heat haze and a spark on its path.
		GameObject spin = MeshQuad(burn.gameObject, "LoadingIcon", 0.9f, 1.4f, 0.25f, 0.25f);
		LoadingIcon li = Add<LoadingIcon>(spin);
		li.angularSpeed = -360f;
		li.scaleAnim = AnimationCurve.Linear(0, 0, 1, 1);
		li.scaleAnimSpeed = 4f;
		GameObject power = Obj("PowerTriangle", burn.gameObject, -0.9f, 1.4f, 0, GuiLayer);
		Look(power, "PowerTriangle");
		PowerTriangle pt = Add<PowerTriangle>(power);
		pt.Obrot = 90f;
		pt.Wielkosc = 0.25f;
		pt.ZmiennaA = 1f; pt.ZmiennaB = 0.6f; pt.ZmiennaC = 0.8f;
		IDT_SpriteAnimations flame = Add<IDT_SpriteAnimations>(MeshQuad(burn.gameObject, "Flame", 0, 0.4f, 0.8f, 0.8f));
		flame._FramesX = 4; flame._FramesY = 2;
		IDT_SpriteAnimations.FrameClipData clip = new IDT_SpriteAnimations.FrameClipData();
		clip._Frames = new int[] { 0, 1, 2, 3, 4, 5, 6, 7 };
		flame._Clips = new IDT_SpriteAnimations.FrameClipData[] { clip };
		ShiftData haze = new ShiftData();
		haze._ShiftSpeed = new Vector2(0, 0.5f);
		Add<IDT_UniversalShifter>(MeshQuad(burn.gameObject, "Heat", 0, 0.4f, 2.4f, 1.2f))._Shifts = new ShiftData[] { haze };
		GameObject path = Obj("SparkPath", burn.gameObject, 0, 0, 0.02f, GuiLayer);
		for (int i = 0; i != 4; i++) Obj("Node" + i, path, -1.2f + i * 0.8f, 0.2f + (i % 3 == 0 ? 0 : 0.6f), 0, GuiLayer);
		Look(path, "SparkPath");
		IDT_RNS rns = Add<IDT_RNS>(path);
		rns._GenerateMeshOnStart = true;
		rns._TextureMapping = IDT_Enums.ERNSMapping.SECTIONS;
		rns._Section1UV = new Rect(0, 0, 0.5f, 1);
		rns._Section2UV = new Rect(0.5f, 0, 0.5f, 1);
		rns._Section2Interval = 3;
		rns._MeshWidth = 0.05f;
		IDT_RNSRider spark = Add<IDT_RNSRider>(MeshQuad(burn.gameObject, "Spark", -1.2f, 0.2f, 0.1f, 0.1f));
		spark._Spline = rns;
		spark._PositionCurve = AnimationCurve.Linear(0, 0, 1, 1);
		spark._PlayOnStart = true;

		// About page: the title can be pulled and springs back; the language page's list.
		EmailSlider pull = Add<EmailSlider>(Obj("TitlePull", about.gameObject, 0, 2.05f, 0.1f, GuiLayer));
		Box(pull.gameObject, 1.2f, 0.8f);
		pull.Slider = about.transform.Find("Title").gameObject;
		pull.Czulosc = 0.3f;
		GameObject list = Obj("LanguageList", language.gameObject, 0, 0, 0.1f, GuiLayer);
		Box(list, 2.4f, 3.2f);
		NewSlider ns = Add<NewSlider>(list);
		ns.Delta = 0.5f;
		ns.SliderParent = Obj("Items", list, 0, 0, 0, GuiLayer).transform;

		// Editor tools: the poster camera and the bug reporter.
		GameObject poster = Obj("PosterMaker", mainCam.gameObject);
		Camera pc = Add<Camera>(poster);
		pc.enabled = false;
		pc.fieldOfView = mainCam.fieldOfView;
		Add<PosterMaker>(poster).TheCamera = pc;
		Add<BugReporter>(Obj("BugReporter", null));
	}

	// A quad facing the GUI camera, built by the game's IDT_MeshQuad.
	static GameObject MeshQuad(GameObject page, string name, float x, float y, float w, float h)
	{
		GameObject go = Obj(name, page, x, y, -0.02f, GuiLayer);
		Look(go, name);
		IDT_MeshQuad q = Add<IDT_MeshQuad>(go);
		q._Axis = IDT_Enums.EWorldAxes.Z_MINUS;
		q._QuadSize = new Vector2(w, h);
		q._UVs = new Rect(0, 0, 1, 1);
		return go;
	}
}
