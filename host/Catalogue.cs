// The objects that both scenes hold: the save manager, the mailbox with its mails, and the Inventory with
// its categories and items (the Materialy components of the game).
using UnityEngine;
using static Build;

/// <summary>
/// Each builder puts its objects at the scene root through Obj(..., null). Galeria and Pottery each
/// call these builders, so each scene gets its own copies.
/// </summary>
static class Catalogue
{
	/// <summary>
	/// Builds the SaveGame holder. The demo category lists hold ShopCategory values cast to int.
	/// Aztec patterns are kept apart from the five listed categories, in DemoKategorieInactive.
	/// </summary>
	public static SaveGame Saves()
	{
		SaveGame s = Add<SaveGame>(Obj("SaveGame", null));
		s.MaxDzbaneksNo = 12;
		// The lite version: three collection slots, these shop categories, and one shown behind a ribbon.
		s.DemoIleSlotowKolekcji = 3;
		s.DemoKategorie = new int[] { (int)ShopCategory.Glinki, (int)ShopCategory.Farby, (int)ShopCategory.WzorkiBasic, (int)ShopCategory.WzorkiGreek, (int)ShopCategory.Ornaments };
		s.DemoKategorieInactive = new int[] { (int)ShopCategory.WzorkiAztec };
		return s;
	}

	public static MailBox Mails()
	{
		GameObject go = Obj("MailBox", null);
		MailBox box = Add<MailBox>(go);
		box.EmailFont = new Font("EmailFont");
		// Every mail is unlocked in the list; "max_mail" (the mails' conditions) decides how far the player is.
		box.DemoMails = new Email[]
		{
			Mail(go, "mail 01 Welcome", "ID_MAIL_WELCOME", false, false, "", 0, 0, 0),
			Mail(go, "mail 02 Auction", "ID_MAIL_AUCTION", false, false, "", 0, 1, 0),
			Mail(go, "mail 03 Tools", "ID_MAIL_TOOLS", false, false, "", 0, 0, 0),
			Mail(go, "mail 04 Portal", "ID_MAIL_PORTAL", false, false, "", 0, 0, 0),
			Mail(go, "mail 05 FirstVase", "ID_MAIL_FIRSTVASE", true, true, "order_vase", 1, 0, 150),
			Mail(go, "mail 06 Thanks", "ID_MAIL_THANKS", false, false, "order_jug", 0, 0, 0),
		};
		return box;
	}

	/// <summary>
	/// Creates one Email as a child of the MailBox object. The arguments map in order onto TrescID,
	/// isPhoto, isReply, PictureName, the two Warunek counts (sent, then sold) and
	/// KasaZaZamowienie. Every mail is marked Unlocked.
	/// </summary>
	static Email Mail(GameObject box, string name, string text, bool photo, bool reply, string picture, int sent, int sold, int pay)
	{
		Email e = Add<Email>(Obj(name, box));
		e.TrescID = text;
		e.Unlocked = true;
		e.isPhoto = photo;
		e.isReply = reply;
		e.PictureName = picture;
		e.WarunekWyslanychDzbankow = sent;
		e.WarunekSprzedanychDzbankow = sold;
		e.KasaZaZamowienie = pay;
		return e;
	}

	/// <summary>
	/// The red clay is built before the array, so one instance is both the first Glinki item and
	/// DefaultGlina. Ids run by category in tens (11-12, 21-23, 31-32, 41-42, 51-52, 61-62), plus
	/// 200 for the blank pattern. Every item object is a child of the Inventory.
	/// </summary>
	public static Inventory Items(MailBox box)
	{
		GameObject go = Obj("Inventory", null);
		Inventory inv = Add<Inventory>(go);
		inv.mailbox = box;
		Materialy red = Clay(go, 11, "clay_red", 0);
		inv.Kategorie = new WzorekCategory[]
		{
			Category(ShopCategory.Glinki, "ID_CAT_CLAYS", "cat_clays", red, Clay(go, 12, "clay_white", 150)),
			Category(ShopCategory.Farby, "ID_CAT_COLORS", "cat_colors",
				Paint(go, 21, "paint_blue", 40), Paint(go, 22, "paint_green", 60), Paint(go, 23, "paint_red", 80)),
			Category(ShopCategory.WzorkiBasic, "ID_CAT_BASIC", "cat_basic",
				Pattern(go, 31, "pattern_dots", 1, 50), Pattern(go, 32, "pattern_waves", 2, 70)),
			Category(ShopCategory.WzorkiGreek, "ID_CAT_GREEK", "cat_greek",
				Pattern(go, 41, "pattern_meander", 1, 90), Pattern(go, 42, "pattern_laurel", 2, 120)),
			Category(ShopCategory.WzorkiAztec, "ID_CAT_AZTEC", "cat_aztec",
				Pattern(go, 51, "pattern_sun", 1, 200), Pattern(go, 52, "pattern_snake", 2, 250)),
			Category(ShopCategory.Ornaments, "ID_CAT_ORNAMENTS", "cat_ornaments",
				Ornament(go, 61, "ornament_handle", 100), Ornament(go, 62, "ornament_ears", 150)),
			// The blank pattern that empty stripes load (id 200).
			Category(ShopCategory.Dummy, "ID_CAT_BASIC", "cat_basic", Pattern(go, 200, "pattern_empty", 1, 0)),
		};
		inv.DefaultGlina = red;
		return inv;
	}

	/// <summary>
	/// The icon is loaded under "_brushes/" plus the icon name. The direct cast throws if the
	/// loaded asset is of another type. Items go into Lista in argument order.
	/// </summary>
	static WzorekCategory Category(ShopCategory c, string name, string icon, params Materialy[] items)
	{
		WzorekCategory k = new WzorekCategory();
		k.Kategoria = c;
		k.NazwaID = name;
		k.IkonaSklepowa = (Texture2D)Resources.Load("_brushes/" + icon);
		k.Lista = items;
		return k;
	}

	/// <summary>
	/// The base of every catalogue entry: the object name, TeksturaName and icon name all come from
	/// the key. For example, "paint_blue" gives TeksturaName "paint_blue" and IkonaSklepowaName
	/// "paint_blue_icon". The burned and bump name arrays start empty, and only Clay fills them.
	/// </summary>
	static Materialy Item(GameObject inv, int id, string key, int price)
	{
		Materialy m = Add<Materialy>(Obj(key, inv));
		m.id = id;
		m.TeksturaName = key;
		m.IkonaSklepowaName = key + "_icon";
		m.Cena = price;
		m.Specular = Color.white;
		m.Shines = 0.5f;
		m.TeksturaBurnedName = new string[0];
		m.TeksturaBump = new string[0];
		return m;
	}

	/// <summary>
	/// For "clay_white" this gives the single names "clay_white_burned" and "clay_white_bump". A
	/// grey Specular of 0.3 replaces the white one that Item set.
	/// </summary>
	static Materialy Clay(GameObject inv, int id, string key, int price)
	{
		Materialy m = Item(inv, id, key, price);
		m.TeksturaBurnedName = new string[] { key + "_burned" };
		m.TeksturaBump = new string[] { key + "_bump" };
		m.Specular = new Color(0.3f, 0.3f, 0.3f, 1f);
		return m;
	}

	static Materialy Paint(GameObject inv, int id, string key, int price)
	{
		Materialy m = Item(inv, id, key, price);
		m.Farba = true;
		return m;
	}

	/// <summary>
	/// rows goes into Height. TilingX is 8 for every pattern, including the blank one with id 200.
	/// </summary>
	static Materialy Pattern(GameObject inv, int id, string key, int rows, int price)
	{
		Materialy m = Item(inv, id, key, price);
		m.Height = rows;
		m.TilingX = 8;
		return m;
	}

	/// <summary>
	/// The Materialy_Ornament sits on the same object as the Materialy. Its mesh gets one identity
	/// bind pose per Pottery.ControlPoints (7), the same count as the pot's control points.
	/// </summary>
	static Materialy Ornament(GameObject inv, int id, string key, int price)
	{
		Materialy m = Item(inv, id, key, price);
		Materialy_Ornament o = Add<Materialy_Ornament>(m.gameObject);
		o.Mesh = PotMesh(key + " mesh", Pottery.ControlPoints);
		// A ring whose last vertex closes on the first, as a lathe mesh's seam: "Find Szew" has a seam to find.
		o.Mesh.vertices = new Vector3[] { new Vector3(0.5f, 0, 0), new Vector3(0, 0, 0.5f), new Vector3(-0.5f, 0, 0), new Vector3(0.5f, 0, 0) };
		// Two triangles over the four vertices; vertex 3 sits at the same place as vertex 0.
		o.Mesh.triangles = new int[] { 0, 1, 2, 1, 3, 2 };
		BoneWeight[] w = new BoneWeight[4];
		// Each vertex is bound wholly to bone 0, since boneIndex0 keeps its default of 0.
		for (int i = 0; i != 4; i++) w[i].weight0 = 1f;
		o.Mesh.boneWeights = w;
		o.Szew = new int[0];
		return m;
	}
}
