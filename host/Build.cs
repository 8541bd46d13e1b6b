// The start's helpers for building scene objects in C#, as a scene file would hold them. Art is a blank
// placeholder: plain materials, quads and empty meshes.
using System;
using UnityEngine;

static class Build
{
	public const int GuiLayer = 5;

	public static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0, int layer = 0)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	public static Material Mat(string name)
	{
		Material m = new Material(Shader.Find("Diffuse"));
		m.name = name;
		return m;
	}

	public static Texture2D Tex(string name, int w, int h)
	{
		Texture2D t = new Texture2D(w, h);
		t.name = name;
		return t;
	}

	// A renderer with a blank material and a mesh filter holding the given mesh (empty when none).
	public static MeshRenderer Look(GameObject go, string material, Mesh mesh = null)
	{
		MeshFilter mf = go.GetComponent<MeshFilter>() ?? Add<MeshFilter>(go);
		mf.sharedMesh = mesh ?? new Mesh();
		MeshRenderer r = go.GetComponent<MeshRenderer>() ?? Add<MeshRenderer>(go);
		r.sharedMaterial = Mat(material);
		return r;
	}

	public static BoxCollider Box(GameObject go, float w, float h, float d = 0.1f)
	{
		BoxCollider c = Add<BoxCollider>(go);
		c.size = new Vector3(w, h, d);
		return c;
	}

	// A quad built by the game's own FastGUITextureC, centred on the object.
	public static FastGUITextureC Quad(GameObject go, float w, float h)
	{
		Look(go, go.name);
		FastGUITextureC q = Add<FastGUITextureC>(go);
		q.Zaczepienie = FastGUITextureC.eZaczepienie.Center;
		q.Wymiary = new Vector2(w, h);
		q.UvStart = new Vector2(0, 0);
		q.UvEnd = new Vector2(1, 1);
		return q;
	}

	// A text label; with a text id, TextSettings fills it from the language file.
	public static TextMesh Label(GameObject parent, string name, string textID, float x = 0, float y = 0, string text = "")
	{
		GameObject go = Obj(name, parent, x, y, -0.05f, parent != null ? parent.layer : 0);
		TextMesh tm = Add<TextMesh>(go);
		tm.text = text;
		Look(go, "font");
		if (textID != null)
		{
			TextSettings ts = Add<TextSettings>(go);
			ts.textID = textID;
		}
		return tm;
	}

	// A button of the game's Button script: a quad with a box collider and its label.
	public static GameObject Btn(GameObject page, Buttons id, string textID, float x, float y, float w = 0.8f, float h = 0.3f)
	{
		GameObject go = Obj(id.ToString(), page, x, y, 0, GuiLayer);
		Quad(go, w, h);
		Box(go, w, h);
		Add<Button>(go).ButtonID = id;
		if (textID != null) Label(go, "Label", textID);
		return go;
	}

	// The game's sliding button: a holder at the place, the WlatujacyButton at its origin, and its
	// three colliders (page, background, and the button itself last).
	public static WlatujacyButton Sliding(GameObject page, Buttons id, string textID, float x, float y, Burn burn = null)
	{
		GameObject holder = Obj(id + " Holder", page, x, y, 0, GuiLayer);
		GameObject go = Obj(id.ToString(), holder, 0, 0, 0, GuiLayer);
		Quad(go, 0.8f, 0.3f);
		WlatujacyButton wb = Add<WlatujacyButton>(go);
		wb.ButtonId = id;
		wb.DlugoscWylotu = 0.6f;
		wb.burnControll = burn;
		GameObject strona = Obj("Strona", go, 1.0f, 0.4f, 0, GuiLayer);
		Box(strona, 0.5f, 0.2f);
		GameObject tlo = Obj("Tlo", go, 1.0f, -0.4f, 0, GuiLayer);
		Box(tlo, 0.5f, 0.2f);
		GameObject ciastko = Obj("Ciastko", go, 0, 0, 0, GuiLayer);
		Box(ciastko, 0.8f, 0.3f);
		wb.colliders = new GameObject[] { strona, tlo, ciastko };
		if (textID != null) wb.text = Label(go, "Label", textID).gameObject;
		return wb;
	}

	public static MenuPage Page(GameObject gui, string name, MenuState state, int index, bool centrum, bool noSave = false)
	{
		GameObject go = Obj(name, gui, index * 10f, 0, 0, GuiLayer);
		MenuPage p = Add<MenuPage>(go);
		p.IdentyfikatorMenu = state;
		p.DzbanekCentrum = centrum;
		p.NieZapisujDzbanka = noSave;
		return p;
	}

	public static AnimationClip Clip(string name, float length, params object[] events)
	{
		AnimationClip c = new AnimationClip(name, length);
		for (int i = 0; i + 1 < events.Length; i += 2)
			c.AddEvent(new AnimationEvent((string)events[i + 1], Convert.ToSingle(events[i])));
		return c;
	}

	public static AnimationClip Curve(AnimationClip c, Type type, string field, float from, float to, float until = -1f)
	{
		c.SetCurve("", type, field, AnimationCurve.Linear(0, from, until < 0 ? c.length : until, to));
		return c;
	}

	public static Animation Anim(GameObject go, params AnimationClip[] clips)
	{
		Animation a = Add<Animation>(go);
		foreach (AnimationClip c in clips) a.AddClip(c, c.name);
		return a;
	}

	public static ParticleEmitter Fx(string name, GameObject parent)
	{
		return Add<ParticleEmitter>(Obj(name, parent));
	}

	public static AudioSource Sound(GameObject go, bool mutable = true)
	{
		AudioSource a = Add<AudioSource>(go);
		if (mutable) Add<AudioMute>(go);
		return a;
	}

	// The skinned pot's mesh: no vertices (blank art) but a bind pose for each control point.
	public static Mesh PotMesh(string name, int bones)
	{
		Mesh m = new Mesh();
		m.name = name;
		Matrix4x4[] bind = new Matrix4x4[bones];
		for (int i = 0; i != bones; i++) bind[i] = Matrix4x4.identity;
		m.bindposes = bind;
		return m;
	}

	// The orthographic GUI camera on its handler (which GameMenu moves from page to page), and Commons.
	public static Camera GuiCamera(out GameObject handler)
	{
		handler = Obj("GUICameraHandler", null, 0, 100, -10, GuiLayer);
		Camera cam = Add<Camera>(Obj("GUI Camera", handler, 0, 0, 0, GuiLayer));
		cam.orthographic = true;
		cam.orthographicSize = 2.37f;
		cam.depth = 1;
		Add<Commons>(Obj("Commons", null)).GUICamera = cam;
		return cam;
	}

	// The camera that bakes the pot's paint into a texture; it renders only when asked.
	public static void Baking()
	{
		GameObject bake = Obj("BakeCamera", null, 0, 2.5f, -10);
		Camera cam = Add<Camera>(bake);
		cam.enabled = false;
		cam.targetTexture = new RenderTexture(256, 256, 16);
		Add<BakeCamera>(bake).BakeCam = cam;
	}

	// A menu's two fade clips: the first hides the GUI (Fade 1 to 0) and ends the old page, the second
	// shows it and ends the new one.
	public static void FadeClips(GameObject go, Type menu, string fadeIn, string fadeOut)
	{
		Anim(go,
			Curve(Clip(fadeIn, 0.25f, 0.25f, "onWylotEnd"), menu, "Fade", 1, 0),
			Curve(Clip(fadeOut, 0.25f, 0.25f, "onWlotEnd"), menu, "Fade", 0, 1));
	}

	public sealed class PotBody
	{
		public GameObject root, stripesRoot, shadow;
		public Transform[] points;
		public MeshRenderer freezed;
		public SkinnedMeshRenderer skin;
		public SkinnedMesh skinned;
		public Renderer[] stripes = new Renderer[32];
	}

	// The pot both scenes hold: its control points, the skinned mesh with SkinnedMesh, the frozen copy
	// that is drawn, the 32 pattern stripes and the shadow.
	public static PotBody Pot(Mesh mesh, int controlPoints)
	{
		PotBody b = new PotBody();
		b.root = Obj("Dzbanek", null);
		GameObject bones = Obj("PunktyKontrolne", b.root);
		b.points = new Transform[controlPoints];
		for (int i = 0; i != controlPoints; i++) b.points[i] = Obj("Punkt" + i, bones, 0, i * 0.27f, 0).transform;
		b.freezed = Look(Obj("DzbanekFreezed", b.root), "Dzbanek");
		b.freezed.sharedMaterials = new Material[] { Mat("Dzbanek"), Mat("Szkliwo") };
		GameObject skinGo = Obj("DzbanekSkin", b.root);
		b.skin = Add<SkinnedMeshRenderer>(skinGo);
		b.skin.sharedMesh = mesh;
		b.skin.bones = b.points;
		b.skin.sharedMaterial = Mat("Skin");
		b.skin.enabled = false;
		b.skinned = Add<SkinnedMesh>(skinGo);
		b.skinned.Output = b.freezed;
		b.stripesRoot = Obj("Stripes", b.root, 0, 0, -1.2f);
		for (int i = 0; i != 32; i++) b.stripes[i] = Look(Obj("Stripe" + i, b.stripesRoot), "Stripe");
		b.shadow = Obj("Shadow", b.root, 0, -0.05f, 0);
		Look(b.shadow, "Shadow");
		return b;
	}
}
