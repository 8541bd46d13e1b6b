/*
 * Checks separate engine parts against concrete numbers. These cover the justified mail text, PNG
 * files written by the poster tool, mesh-building GUI pieces, firing-page animations,
 * drag-scrolled lists, editor menu commands, the language file writer and the bug report. Each
 * test starts a fresh Game and drives it with scripted taps, drags, waits and "menu" commands. It
 * then inspects meshes, materials and transforms found by GameObject.Find. The helpers Get, Near,
 * At and Lines turn scene objects into values that the assertions can compare.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

// Justified text, the PNG writer, the GUI and effect parts, the editor tools, the bug report.
public class PartsTests
{
	/// <summary>
	/// Waits only 1 s after Burn, so the test looks at the firing page while it is still animating.
	/// </summary>
	const string ToBurn = Game.ReadFirstMail + "\ntap Create\nwait 1\ntap Burn\nwait 1";
	const string ToLanguages = "wait 1\ntap About\nwait 1\ntap LanguageMenuButton\nwait 1";

	/// <summary>
	/// Finds a scene object by name and returns its component of type T.
	/// </summary>
	static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>
	/// Compares by distance instead of exact equality, within 1e-4, and prints both vectors when
	/// they differ.
	/// </summary>
	static void Near(Vector3 a, Vector3 b) { Assert.True(Vector3.Distance(a, b) < 1e-4f, $"({a.x}, {a.y}, {a.z}) != ({b.x}, {b.y}, {b.z})"); }

	/// <summary>
	/// Formats with the invariant culture so the coordinates always use a dot, as the "touch"
	/// command line needs.
	/// </summary>
	static string At(string name) { return FormattableString.Invariant($"{Player.Target(name).x} {Player.Target(name).y}"); }

	// The glyph quads of a text mesh by line: (top y, left x, right x) of each glyph.
	static List<List<(float y, float l, float r)>> Lines(TextJustify t)
	{
		Vector3[] v = t.GetComponent<MeshFilter>().sharedMesh.vertices;
		var quads = new List<(float y, float l, float r)>();
		// Each glyph is a quad of 4 vertices. v[i] gives the top y and left x, and v[i + 1] the
		// right x.
		for (int i = 0; i < v.Length; i += 4) quads.Add((v[i].y, v[i].x, v[i + 1].x));
		// Quads are grouped by top y rounded to 3 decimals. GroupBy keeps first-seen order, so
		// lines come top to bottom in the order the mesh lists them.
		return quads.GroupBy(q => Math.Round(q.y, 3)).Select(gr => gr.ToList()).ToList();
	}

	[Fact]
	public void MailBodyIsJustifiedInItsBoundsAndAsianTextWrapsByCharacter()
	{
		using (Game g = new Game())
		{
			g.Run("wait 1\ntap EmailBox\nwait 2");
			TextJustify body = Get<TextJustify>("BodyNoPicture");
			float min = body._Bounds.min.x, max = body._Bounds.max.x;
			int paragraphs = body.text.Split('\n').Count(p => p.Trim().Length > 0);
			var lines = Lines(body);
			// More lines than non-empty paragraphs means at least one paragraph wrapped.
			Assert.True(lines.Count > paragraphs);
			Assert.All(lines.SelectMany(l => l), q => Assert.InRange(q.r, min, max + 1e-4f));
			// Every line but the last of a paragraph ends exactly at the right edge.
			Assert.InRange(lines.Count(l => l.Last().r < max - 1e-4f), 1, paragraphs);
			// Stretched lines must still exist: a line of two or more glyphs whose last glyph
			// meets the right edge.
			Assert.Contains(lines, l => l.Count > 1 && Math.Abs(l.Last().r - max) < 1e-4f);

			g.Run("tap MainMenu\nwait 1\n" + ToLanguages + "\ntap LanguageButtonJP\nwait 1\ntap MainMenu\nwait 1\ntap EmailBox\nwait 2");
			Assert.True(body.AsiaMode);
			lines = Lines(body);
			paragraphs = body.text.Split('\n').Count(p => p.Trim().Length > 0);
			Assert.True(lines.Count > paragraphs);
			foreach (var l in lines)
			{
				Assert.InRange(l.Last().r, min, max);
				// In Asian mode the glyphs are not spread apart. Each glyph's left edge equals the
				// previous glyph's right edge to 4 decimals.
				for (int i = 1; i < l.Count; i++) Assert.Equal(l[i - 1].r, l[i].l, 4);
			}
			// A line is only broken where the next character would not fit.
			Assert.InRange(lines.Count(l => l.Last().r < max - 0.2f - 1e-4f), 0, paragraphs);
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void PosterIsAValidPngThatReadsBackWithItsPixels()
	{
		using (Game g = new Game())
		{
			// The "menu" command returns the editor log line, and the poster is written as
			// Poster.png in the game's data folder.
			Assert.Contains("[editor] PosterMaker: Fotka", g.Run("wait 1\nmenu PosterMaker Fotka"));
			byte[] png = File.ReadAllBytes(Path.Combine(g.Data, "Poster.png"));
			// The fixed eight-byte PNG signature.
			Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
			int chunks = 0;
			// Walks the chunks. A chunk at offset "at" has a 4-byte length L, a 4-byte type, L
			// data bytes and a CRC at at + 8 + L, and the next chunk starts at at + 12 + L. For
			// IHDR (L = 13) at offset 8, the CRC covers bytes 12 to 28, is read at 29, and the
			// next chunk starts at 33.
			for (int at = 8; at < png.Length; at += 12 + BE(png, at), chunks++)
				Assert.Equal(Crc(png, at + 4, BE(png, at) + 4), (uint)BE(png, at + 8 + BE(png, at)));
			// Even the smallest valid PNG has IHDR, IDAT and IEND.
			Assert.True(chunks >= 3);
			Texture2D t = new Texture2D(2, 2);
			Assert.True(t.LoadImage(png));
			Assert.Equal((3400, 6400), (t.width, t.height));
			// The camera draws nothing here, so the poster is the blank render: opaque black.
			for (int x = 0; x < 3400; x += 339)
				for (int y = 0; y < 6400; y += 639) Assert.Equal(Color.black, t.GetPixel(x, y));
		}
	}

	/// <summary>
	/// Reads a 4-byte big-endian integer, as PNG stores lengths and CRCs.
	/// </summary>
	static int BE(byte[] b, int o) { return (b[o] << 24) | (b[o + 1] << 16) | (b[o + 2] << 8) | b[o + 3]; }

	/// <summary>
	/// The bitwise CRC-32 that PNG uses: reflected polynomial 0xEDB88320, register preset to all
	/// ones and inverted at the end. It runs over len bytes from off.
	/// </summary>
	static uint Crc(byte[] b, int off, int len)
	{
		uint c = 0xFFFFFFFF;
		for (int i = off; i < off + len; i++)
		{
			c ^= b[i];
			for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
		}
		return ~c;
	}

	[Fact]
	public void MainMenuItemsPinToTheScreenEdgesAndCreateAnswersAPress()
	{
		using (Game g = new Game())
		{
			g.Run(Game.ReadFirstMail);
			Camera cam = Commons.instance.GUICamera;
			// The top-right screen corner, with its height scaled by AdsMaster.screenScale, in GUI
			// world coordinates.
			Vector3 corner = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * AdsMaster.screenScale, 0));
			Bounds quit = GameObject.Find("QuitGame").renderer.bounds;
			// The quit button's top-right edge must sit exactly on that corner, to 3 decimals.
			Assert.Equal(corner.x, quit.max.x, 3);
			Assert.Equal(corner.y, quit.max.y, 3);
			Assert.Equal(cam.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y, GameObject.Find("Logo").renderer.bounds.max.y, 3);

			GameObject create = GameObject.Find("Create");
			Mesh quad = create.GetComponent<MeshFilter>().sharedMesh;
			// The Create quad is 0.8 by 0.3, centred, with its corners listed top-left, top-right,
			// bottom-right, bottom-left.
			Assert.Equal(new[] { new Vector3(-0.4f, 0.15f, 0), new Vector3(0.4f, 0.15f, 0), new Vector3(0.4f, -0.15f, 0), new Vector3(-0.4f, -0.15f, 0) }, quad.vertices);

			Material flash = create.GetComponent<ButtonFlash>().FlashIcon.renderer.material;
			// At("Create") turns the button's target point into the touch coordinates.
			g.Run("touch " + At("Create") + "\nwait 0.5");
			// While held, the flash icon reaches an alpha of about 0.4 and the button shrinks to a
			// scale of 0.985.
			Assert.InRange(flash.GetColor("_Color").a, 0.39f, 0.4f);
			Assert.Equal(0.985f, create.transform.localScale.x, 4);
			g.Run("release\nwait 1");
			// On release the scale returns to 1 and the flash fades to 0, and the menu moves on to
			// modeling.
			Assert.Equal(1f, create.transform.localScale.x, 4);
			Assert.Equal(0f, flash.GetColor("_Color").a, 2);
			Assert.Equal(MenuState.Modeling, GameMenu.instance.menu_state);
		}
	}

	[Fact]
	public void MailFrameIsANineSliceAndTheBodyScrollsByADragWithinItsLimits()
	{
		using (Game g = new Game())
		{
			g.Run("wait 1\ntap EmailBox\nwait 2");
			Mesh frame = GameObject.Find("MailFrame").GetComponent<MeshFilter>().sharedMesh;
			Vector3[] v = frame.vertices;
			// 16 vertices form a 4 × 4 grid. 54 indices are 9 quads × 2 triangles × 3.
			Assert.Equal((16, 54), (v.Length, frame.triangles.Length));
			// Vertex 0 is the outer bottom-left corner and vertex 5 the inner one, 0.1 in on each
			// side, so the frame's border is 0.1 wide. Vertex 15 is the outer top-right corner,
			// giving a frame of 3 by 3.2.
			Assert.Equal(new[] { new Vector3(-1.5f, -1.6f, 0), new Vector3(-1.4f, -1.5f, 0), new Vector3(1.5f, 1.6f, 0) }, new[] { v[0], v[5], v[15] });
			// The UVs run top-down: vertex 0 maps to v = 1, and the inner corner takes an eighth
			// of the texture on each side.
			Assert.Equal(new[] { new Vector2(0, 1), new Vector2(0.125f, 0.875f), new Vector2(1, 0) }, new[] { 0, 5, 15 }.Select(i => frame.uv[i]));

			TextJustify body = Get<TextJustify>("BodyNoPicture");
			// The body's upper scroll limit is height - bounds_height + 1.2. Its lower limit is
			// the slider's own y, where the body starts.
			float top = body.height - body.bounds_height + 1.2f, bottom = GameObject.Find("BodySlider").transform.localPosition.y;
			Assert.Equal(bottom, body.transform.localPosition.y, 4);
			g.Run("drag BodySlider 0 150 0.5");
			// A 150-pixel upward drag moves the body up by more than 0.6.
			Assert.True(body.transform.localPosition.y > bottom + 0.6f);
			g.Run("wait 2");
			// Left alone, the body springs back to the upper limit.
			Assert.Equal(top, body.transform.localPosition.y, 2);
			g.Run("drag BodySlider 0 -400 0.5");
			// A 400-pixel downward drag overshoots the lower limit by between 0.5 and 1, and after
			// a wait the body settles back on it.
			Assert.InRange(body.transform.localPosition.y, bottom - 1f - 1e-4f, bottom - 0.5f);
			g.Run("wait 3");
			Assert.Equal(bottom, body.transform.localPosition.y, 2);
			// Anchored at its bottom right corner, the frame ends at its position.
			BorderedGUI b = GameObject.Find("MailFrame").GetComponent<BorderedGUI>();
			b.Zaczepienie = BorderedGUI.eZaczepienie.PrawyDolny;
			// The test reads "frame" again after Build, so the same mesh object is expected to be
			// rebuilt in place.
			b.Build();
			// The 3 by 3.2 frame shifts by (-1.5, -1.6), so its top-right vertex moves from (1.5,
			// 1.6) to the origin.
			Assert.Equal(new[] { new Vector3(-3f, -3.2f, 0), Vector3.zero }, new[] { frame.vertices[0], frame.vertices[15] });
		}
	}

	[Fact]
	public void FiringPageEffectsAnimate()
	{
		using (Game g = new Game())
		{
			g.Run(ToBurn);
			Assert.Equal(MenuState.Burn, GameMenu.instance.menu_state);
			Transform spinner = GameObject.Find("LoadingIcon").transform;
			Quaternion r0 = spinner.rotation;
			Material flame = GameObject.Find("Flame").renderer.material, heat = GameObject.Find("Heat").renderer.material;
			float h0 = heat.mainTextureOffset.y;
			Transform spark = GameObject.Find("Spark").transform;
			Vector3 s0 = spark.position;
			var frames = new HashSet<Vector2>();
			// 15 steps of 0.034 s give about 0.51 s of animation.
			for (int i = 0; i != 15; i++)
			{
				g.Run("wait 0.034");
				frames.Add(flame.mainTextureOffset);
			}
			// In that time the spinner has turned 180 degrees, its z angle decreasing. Adding 360
			// and taking the remainder keeps the difference within 0 to 360.
			Assert.Equal(180f, (r0.eulerAngles.z - spinner.rotation.eulerAngles.z + 360f) % 360f, 1);
			Assert.Equal(Vector3.one, spinner.localScale);
			Assert.Equal(new Vector2(0.25f, 0.5f), flame.mainTextureScale);
			// 4x2 frames of 0.1 s: each an offset of the sheet.
			Assert.Subset(new HashSet<Vector2>(Enumerable.Range(0, 8).Select(f => new Vector2(f % 4 * 0.25f, f / 4 * 0.5f))), frames);
			Assert.True(frames.Count >= 4);
			// The heat texture has scrolled by 0.25 in y, taken modulo 1 in case it wrapped.
			Assert.Equal(0.25f, (heat.mainTextureOffset.y - h0 + 1f) % 1f, 3);

			Mesh quad = GameObject.Find("Flame").GetComponent<MeshFilter>().sharedMesh;
			// Vertex order here is top-left, top-right, bottom-left, bottom-right, unlike the
			// Create quad.
			Assert.Equal(new[] { new Vector3(-0.4f, 0.4f, 0), new Vector3(0.4f, 0.4f, 0), new Vector3(-0.4f, -0.4f, 0), new Vector3(0.4f, -0.4f, 0) }, quad.vertices);
			Assert.Equal(new[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(0, 0), new Vector2(1, 0) }, quad.uv);
			Vector3[] tri = GameObject.Find("PowerTriangle").GetComponent<MeshFilter>().sharedMesh.vertices;
			// The triangle's corners are at radius 0.25 straight up, 0.15 at 210° and 0.2 at 330°.
			// For example, -0.15·√3/2 ≈ -0.1299 is the x of the second corner.
			Near(new Vector3(0, 0.25f, 0), tri[0]);
			Near(new Vector3(-0.15f * Mathf.Sqrt(3) / 2, -0.075f, 0), tri[1]);
			Near(new Vector3(0.2f * Mathf.Sqrt(3) / 2, -0.1f, 0), tri[2]);

			IDT_RNS path = Get<IDT_RNS>("SparkPath");
			Assert.True(path.GetComponent<MeshFilter>().sharedMesh.vertexCount > 0);
			Assert.NotEqual(s0, spark.position);
			// Samples the spline at 1001 points, t = 0 to 1 in steps of 0.001. The spark must lie
			// within 0.01 of one of them.
			float off = Enumerable.Range(0, 1001).Min(i => Vector3.Distance(path.GetPosition(i / 1000f), spark.position));
			Assert.True(off < 0.01f);
			// A stopped rider plays again.
			IDT_RNSRider rider = spark.GetComponent<IDT_RNSRider>();
			// The spark is stopped and restarted, then its position is compared across 0.1 s.
			rider.Stop();
			rider.Play();
			g.Run("wait 0.1");
			s0 = spark.position;
			g.Run("wait 0.1");
			Assert.NotEqual(s0, spark.position);
			// On a turned and scaled path the strip still runs along the spline.
			path.transform.localRotation = Quaternion.Euler(0, 0, 30);
			path.transform.localScale = new Vector3(2, 2, 2);
			// Rebuilds the strip mesh after the path was turned by 30° and doubled in size.
			g.Run("menu SparkPath Generate Mesh");
			Vector3[] strip = path.GetComponent<MeshFilter>().sharedMesh.vertices;
			Matrix4x4 world = path.transform.localToWorldMatrix;
			for (int q = 0; q < strip.Length; q += 4)
			{
				// Every 4 vertices form a quad. The midpoint of vertices 2 and 3 is taken to world
				// space so it can be compared with the same world-space samples used for the
				// spark.
				Vector3 mid = world.MultiplyPoint3x4((strip[q + 2] + strip[q + 3]) / 2);
				Assert.True(Enumerable.Range(0, 1001).Min(i => Vector3.Distance(path.GetPosition(i / 1000f), mid)) < 0.01f);
			}
			Assert.Equal(0, Engine.Exceptions);
		}
	}

	[Fact]
	public void FlagsCutTheirPartOfTheSheetAndTheListsScrollByADrag()
	{
		using (Game g = new Game())
		{
			g.Run(ToLanguages);
			// The French flag takes the second of 11 columns, from 1/11 to 2/11 of the sheet,
			// listed top-left, top-right, bottom-right, bottom-left.
			Assert.Equal(new[] { new Vector2(1 / 11f, 1), new Vector2(2 / 11f, 1), new Vector2(2 / 11f, 0), new Vector2(1 / 11f, 0) },
				GameObject.Find("LanguageButtonFR").GetComponent<MeshFilter>().sharedMesh.uv);

			// Nothing in the game hands the list its items or activates it: done here as its owner would.
			NewSlider list = Get<NewSlider>("LanguageList");
			list.Activate(true);
			for (int i = 0; i != 3; i++) list.AppendItem(new GameObject("Item" + i).transform);
			g.Run("drag LanguageList 0 -200 0.5\nwait 1");
			// The drag leaves item 2 selected. The parent ends at local y -1 and item 2 at local y
			// 1, so 1 + (-1) places it at the list's origin.
			Assert.Equal(2, list.GetSelectedItemID());
			Assert.Equal(-1f, list.SliderParent.localPosition.y, 2);
			Near(new Vector3(0.2f, 1f, 0), list.SliderParent.GetChild(2).localPosition);

			g.Run("tap MainMenu\nwait 1");
			Assert.Equal(MenuState.About, GameMenu.instance.menu_state);
			Transform title = GameObject.Find("GUI-About/Title").transform;
			float y = title.localPosition.y;
			// Pulling the title down by 60 pixels moves it more than 0.2 lower, and after a second
			// it returns to its exact starting y.
			g.Run("drag TitlePull 0 -60 0.5");
			Assert.True(title.localPosition.y < y - 0.2f);
			g.Run("wait 1");
			Assert.Equal(y, title.localPosition.y, 3);
		}
	}

	[Fact]
	public void EditorMenuItemsDoWhatTheirCodeSays()
	{
		using (Game g = new Game())
		{
			// Runs five editor menu commands in one script.
			g.Run("wait 1\nmenu pattern_sun Update Size 2\nmenu pattern_laurel Update Size 1\nmenu ornament_handle Find Szew\nmenu Stripes UpdateStripes\nmenu SaveGame Dodaj Kapuste");
			Materialy sun = Get<Materialy>("pattern_sun"), laurel = Get<Materialy>("pattern_laurel");
			// Size 2 gives a tiling of 4 and a height of 2. Size 1 gives 16 and 1.
			Assert.Equal((4f, 2), (sun.TilingX, sun.Height));
			Assert.Equal((16f, 1), (laurel.TilingX, laurel.Height));
			Assert.Equal(new[] { 3, 0, -1 }, Get<Materialy_Ornament>("ornament_handle").Szew);
			Transform stripes = GameObject.Find("Dzbanek/Stripes").transform;
			// Stripe i sits at z 4.8425 - i × 0.315. For i = 31 that is 4.8425 - 9.765 = -4.9225,
			// and the stripe has a y scale of -0.315.
			Near(new Vector3(0, 0, 4.8425f), stripes.GetChild(0).localPosition);
			Near(new Vector3(0, 0, 4.8425f - 31 * 0.315f), stripes.GetChild(31).localPosition);
			Near(new Vector3(10, -0.315f, 1), stripes.GetChild(31).localScale);
			// Dodaj Kapuste sets the money to 100000.
			Assert.Equal(100000, SaveGame.getKapucha());
			g.Run("menu SaveGame Skasuj Save'a");
			// Skasuj Save'a removes the saved keys, including Kapucha and max_mail.
			Assert.False(PlayerPrefs.HasKey("Kapucha"));
			Assert.False(PlayerPrefs.HasKey("max_mail"));
		}
	}

	[Fact]
	public void SaveLanguageWritesTheLoadedLanguageBackToItsFile()
	{
		string root = Path.Combine(Path.GetTempPath(), "pottery-root-" + Guid.NewGuid().ToString("N"));
		// Copies the whole Assets tree into a temporary root, so that the file written below lands
		// in the copy.
		foreach (string f in Directory.GetFiles(Path.Combine(Game.Root, "Assets"), "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(root, Path.GetRelativePath(Game.Root, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		string loc = Path.Combine(root, "Assets", "Resources", "_localization");
		try
		{
			using (Game g = new Game(root: root))
			{
				g.Run(ToLanguages + "\ntap LanguageButtonPL\nwait 1");
				// The Polish file is deleted, so it can only exist afterwards if SaveLanguage
				// wrote it.
				File.Delete(Path.Combine(loc, "loc_PL.txt"));
				TextManager.SaveLanguage();
				Hashtable saved = (Hashtable)MiniJSON.jsonDecode(File.ReadAllText(Path.Combine(loc, "loc_PL.txt")));
				Hashtable repo = (Hashtable)MiniJSON.jsonDecode(File.ReadAllText(Path.Combine(Game.Root, "Assets", "Resources", "_localization", "loc_PL.txt")));
				// The JSON is compared after decoding: the same keys and values, in any order.
				Assert.Equal(repo.Count, saved.Count);
				foreach (DictionaryEntry e in repo) Assert.Equal(e.Value, saved[e.Key]);
				// The English file, which was not loaded, stays byte-for-byte the same.
				Assert.Equal(File.ReadAllBytes(Path.Combine(Game.Root, "Assets", "Resources", "_localization", "loc_EN.txt")), File.ReadAllBytes(Path.Combine(loc, "loc_EN.txt")));
			}
		}
		finally
		{
			// Moves the working directory back to the repository root before the copy is removed,
			// so it does not point into the deleted tree.
			Directory.SetCurrentDirectory(Game.Root);
			Directory.Delete(root, true);
		}
	}

	[Fact]
	public void BugReportIsTheDeviceSettingsAsXml()
	{
		using (Game g = new Game())
		{
			g.Run("wait 1");
			string xml = Get<BugReporter>("BugReporter").GenerateRaport();
			// The generated report is also printed to the game's output.
			Assert.Contains(xml, g.Output);
			Raport r = (Raport)new XmlSerializer(typeof(Raport)).Deserialize(new StringReader(xml));
			// The deserialized report carries bug id 0 and the device fields straight from
			// iPhoneSettings.
			Assert.Equal((0, iPhoneSettings.name, iPhoneSettings.model, iPhoneSettings.systemName, iPhoneSettings.systemVersion),
				(r.bugID, r.name, r.model, r.systemName, r.systemVersion));
		}
	}
}
