/*
 * Lets the player shape, paint and decorate a pot on a potter's wheel, and saves it across
 * sessions. The control points in PunktyKontrolne carry the pot's profile: their x/z localScale
 * sets the radius at each level, and UpdateHeight spaces them vertically from height_control, then
 * refits the shadow and texture mapping. Update branches on tool_mode each frame. The reset, demo
 * and undemo modes ease scales toward target arrays, Gniecenie reshapes the control point nearest
 * the pointer, and Malowanie writes colours into TeksturaKolorow or stripe textures into Stripes,
 * then calls BakeCamera. The working pot is a DzbanekSave kept in PlayerPrefs under TempDzban. The
 * QuitWasOK flag lets Start throw away a save left by a session that ended without saving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Picker : MonoBehaviour
{
    /// <summary>
    /// Skinned renderer whose sharedMesh SetMesh swaps; on each mouse release during Gniecenie it
    /// is baked into meshas.
    /// </summary>
    public SkinnedMeshRenderer MeshFilterDzbanka;
    /// <summary>
    /// Renderer that shows the pot. UpdateTextures sets its texture scale and offset from the
    /// height, and Wypal sets its unfired or fired textures and specular values.
    /// </summary>
    public MeshRenderer MeshZFreezowany;
    /// <summary>
    /// Mesh and seam source that SetMesh uses whenever it is given no ornament.
    /// </summary>
    public Materialy_Ornament MeshDefaultowy;

    /// <summary>
    /// Together with ShadowNachylenie, this sets the shadow texture scale in UpdateHeight as 1 /
    /// (base scale x * ShadowNachylenie + ShadowOffset).
    /// </summary>
    public float ShadowOffset;
    public float ShadowNachylenie = 1.0f;
    public Transform Shadow;
    /// <summary>
    /// Index 0 is the anchor. UpdateHeight sets index 1's height and stacks every later point one
    /// equal step above the previous one, so at least two entries are needed; save.Skale is indexed
    /// in parallel.
    /// </summary>
    public Transform[] PunktyKontrolne;

    //Oznaczenie skrajnych punktow brzegu - na te punkty mozna uzywac klikniecia -jest wygodniej  
    public float minYPunktyKontrolne;
    public float maxYPunktyKontrolne;

    /// <summary>
    /// Stripe renderers indexed by pattern row; PasteTexture and PasteTexturePasek write only
    /// indices 0 to 31.
    /// </summary>
    public Renderer[] Stripes;
    /// <summary>
    /// Paint texture in a 64-row space. PasteFarbe colours columns 0 to 7 in pairs of rows, and
    /// Save samples column 0 of every second row into 32 colours.
    /// </summary>
    public Texture2D TeksturaKolorow;
    public Texture2D TeksturaMarkera; // uzywana do zaznaczenia miejsca gdzie mozna postawic bibelocik

    /// <summary>
    /// Current brush texture loaded by SetZnaczek; MakeSaveWzorek and UndoWzorek change it as they
    /// reapply saved rows.
    /// </summary>
    private Texture2D Znaczek;
    /// <summary>
    /// Pixels of the last brush marked Farba; PasteFarbe uses only element 0 as the paint colour.
    /// </summary>
    private Color[] znaczek_data;
    private Color[] empty_marker; // cache danych pustego markera 

    /// <summary>
    /// Up to 3 distinct paint colours recorded by PasteFarbe, with usedColorsNo as the count;
    /// Reset(true) empties both.
    /// </summary>
    private Color[] usedColors;
    private int usedColorsNo;
    public bool used3DifferentColors = false;

    public enum ToolState
    {
        None = 0,
        Push,
        Pull,
        Grab,
    }
    [HideInInspector]
    public ToolMode tool_mode = ToolMode.None;
    [HideInInspector]
    public MalowanieMode malowanie_mode = MalowanieMode.None;

    private bool demo_mode = false;

    private bool height_grabbed = false;
    private bool znaczek_loop = false;
    private bool podswietlonyPasek = false;
    /// <summary>
    /// Results of FindNearest: the closest control point, its array neighbours (null at either end)
    /// and its distance.
    /// </summary>
    private float min_len = Mathf.Infinity;
    private Transform najblizszy_punkt_kontrolny;
    private Transform najblizszy_punkt_kontrolny_sasiad1;
    private Transform najblizszy_punkt_kontrolny_sasiad2;
    [HideInInspector]
    public float height_control;
    private float height_control_target;
    private float prev_height_control;

    /// <summary>
    /// Last hit point during Gniecenie; the vertical part of the next frame's offset from it drives
    /// height.
    /// </summary>
    private Vector3 grab_point;
    /// <summary>
    /// Grab while Gniecenie is reshaping; Update returns it to None on mouse release.
    /// </summary>
    private ToolState tool_state = ToolState.None;
    private ToolState next_tool_state = ToolState.None;

    /// <summary>
    /// Set in Awake to the newest Picker.
    /// </summary>
    public static Picker instance;
    public Texture2D ModelowanieBump;
    public GameObject GlinaMaterial;

    public Materialy wybrany_material = null;
    public Materialy wybrana_glina = null;

    /// <summary>
    /// Working pot state. Start creates it, and Load replaces it with the stored object or a fresh
    /// one.
    /// </summary>
    private DzbanekSave save = null;

    //reset
    private float reset_start_time;
    /// <summary>
    /// Targets that makeRandomDzbanek and makeRandomDzbanekDemo write, and that Update eases the
    /// control points toward in the Reset and Demo modes.
    /// </summary>
    private Vector3[] reset_scales_random;
    private float reset_height_random;

    //demo
    private float demo_timer;
    /// <summary>
    /// Index of the control point that the next demo step reshapes; it wraps to 0 after the last
    /// point.
    /// </summary>
    private int demo_ctrl_point;
    private float prev_pick_distance;
    /// <summary>
    /// Copy of TempDzban read when demo mode ends; Update eases the pot back to it for 1.5 s.
    /// </summary>
    private DzbanekSave unDemo_save;
    private float undemo_time;
    private int bake_counter;
    /// <summary>
    /// Ornament component chosen by SetZnaczek or restored by Load; ChangeMesh applies it.
    /// </summary>
    private Materialy_Ornament new_ornament;

    /// <summary>
    /// Fill colour written over TeksturaKolorow on reset.
    /// </summary>
    public Color ClearColor;
    private bool touch_on;
    private bool touch_up;

    Vector3[] RR;
    int RR_index;
    /// <summary>
    /// Reusable mesh that receives BakeMesh output, so a release does not allocate a new one.
    /// </summary>
    Mesh meshas;

    float input_power;

    /// <summary>
    /// Appended to the fixed download path in LoadFromWeb.
    /// </summary>
    public string WebSave;

    void Awake()
    {
        // A second Picker only logs; instance is still overwritten with the newest one.
        if ( instance != null ) 
            Debug.Log("Error:  Already an instance of a manager.  Should only be one", this); 
        instance = this;

        //pierwszy save do wczesnego wykrywania uszkodzen 
        DzbanekSave second_save = new DzbanekSave();
        RR = new Vector3[10];
        SaveGame.SetObject("DUMMYDzban", second_save);
        meshas = new Mesh();
        // Tells Unity this mesh is rewritten often.
        meshas.MarkDynamic();
    }

    // Use this for initialization
    void Start()
    {
        // Cached before Load can run Wypal(true) and overwrite them; Wypal(false) restores these
        // values.
        default_specular_color = MeshZFreezowany.renderer.material.GetColor("_SpecColor");
        default_specular_shines = MeshZFreezowany.renderer.material.GetFloat("_Shininess");

        // Must be allocated before Load or Reset, because makeRandomDzbanek writes one entry per
        // control point into it.
        reset_scales_random = new Vector3[PunktyKontrolne.Length];

        height_grabbed = false;
        demo_mode = false;
        tool_mode = ToolMode.None;
        malowanie_mode = MalowanieMode.None;

        save = new DzbanekSave();

        if (PlayerPrefs.GetInt("GameVersion", 0) == 0)
        {
            SaveGame.setCreateState(0);
            PlayerPrefs.DeleteKey("TempDzban");
        }

        // 0 - started game for the first time.
        // 1 - the game is updated to the newest version.
        // (the savings are incompatible between this two versions).
        PlayerPrefs.SetInt("GameVersion", 1);

        // check if the last time user quited the game it was crashing
        if ( PlayerPrefs.GetInt("QuitWasOK", 0) == 0 )
        {
            // the last time was crash, so temp dzbanek is corrupted
            // its better to generate the new pot than load the crashed one
            SaveGame.setCreateState(0);
            PlayerPrefs.DeleteKey("TempDzban");
        }
        // Cleared at every launch. Only Save and LoadFromWeb set it back to 1, so a session that
        // ends without either leaves 0 and the next Start discards TempDzban.
        PlayerPrefs.SetInt( "QuitWasOK", 0 );

        if ( PlayerPrefs.HasKey("TempDzban") )
        {
            // Load runs Reset(true) before reading the save, so stripes and colours begin cleared.
            Load("TempDzban");
        }
        else
        {
            //na poczatku ustaw glinke bez tekstury - bez savingu 
            Reset(true);
        }
        
        // Without a loaded ornament (a fresh reset, or no ornament in the save), the default mesh
        // is applied here; SetMesh needs save to be non-null, which it is by now.
        if (new_ornament == null)
        {
            SetMesh(null);
        }
        
        // Aligning target and current height makes the first UpdateHeight snap instead of
        // animating.
        height_control_target = height_control;
        UpdateHeight();
        
        // Until this allocation ClearMarker returns at once, so the ClearMarker at the end of Load
        // does nothing when Load runs from Start.
        empty_marker = new Color[TeksturaMarkera.width*TeksturaMarkera.height];
        ClearMarker();
        
		// Runs after the mesh and control point scales are final: Init first, then Freeze.
		SkinnedMesh.instance.Init();
        SkinnedMesh.instance.Freeze();
        UpdateTextures();
    }

	/// <summary>
	/// Writes pending PlayerPrefs to disk; it does not call Save.
	/// </summary>
	void OnApplicationQuit() {
        print ("OnApplicationQuit");
        PlayerPrefs.Save();
    }

    //wczytuje savefile wyslany z portalu
    //LOAD_FROM_WEB 0 - wczytuje tylko farby wszystko inne randomowe...
    //              1 - wczytuje wszystko
    //              2 -  wczytuje ostatni stan 
    [ContextMenu("Wczytaj Dznana z Portala")]
    public void LoadWebDznan(int mode)
    {
        StartCoroutine("LoadFromWeb",mode);
    }

    /// <summary>
    /// Each yield suspends the coroutine until the download finishes; then the chosen text is
    /// stored as TempDzban and the scene is reloaded.
    /// </summary>
    IEnumerator LoadFromWeb (int mode)
    {
        WWW www = new WWW("http://www.clayworks.example/public/pots/"+WebSave);
        yield return www;
        TextAsset t= (TextAsset)Resources.Load("_emails/English/mail 20 MedievalPicnic/dzbanek");
        // The downloaded save is kept; only a failed download falls back to the bundled pot.
        PlayerPrefs.SetString("TempDzban" , www.error == null ? www.text : t.text);

        // QuitWasOK is set to 1 so that the next Start keeps the TempDzban just written.
        SaveGame.setCreateState(mode);
        PlayerPrefs.SetInt("QuitWasOK",1);
        Application.LoadLevel("Pottery");
    }

    /// <summary>
    /// Eases the height and then rebuilds the profile. At 60 fps the factor 4.5*dt is about 0.075,
    /// so each frame closes about 7.5% of the gap. With point 0 at y 0 and height 0.5, point 1 sits
    /// at 0.45, point 2 at 0.9 and point 3 at 1.35.
    /// </summary>
    private void UpdateHeight()
    {
        height_control = Mathf.Lerp(height_control, height_control_target, 4.5f*Time.deltaTime);
        height_control = Mathf.Clamp01(height_control);
        // The target is clamped after the lerp, so a target pushed past 1 is pulled back and the
        // next frame eases toward the clamped value.
        height_control_target = Mathf.Clamp01(height_control_target);
        Vector3 v = PunktyKontrolne[1].localPosition;
        v.y = height_control*0.9f;
        PunktyKontrolne[1].localPosition = v;

        Vector3 d = PunktyKontrolne[1].localPosition - PunktyKontrolne[0].localPosition;
        for (int i = 2; i != PunktyKontrolne.Length; i ++)
        {
            PunktyKontrolne[i].localPosition = PunktyKontrolne[i-1].localPosition + d;
        }

        // Only the base point's radius sizes the shadow. With ShadowNachylenie 1 and ShadowOffset
        // 0, a base scale of 2 gives a scale of 0.5 and an offset of 0.25, which draws the shadow
        // twice as large and centred.
        float scale_shadow = 1.0f / (PunktyKontrolne[0].localScale.x*ShadowNachylenie + ShadowOffset);
        Shadow.renderer.material.SetTextureScale("_MainTex", new Vector2(scale_shadow, scale_shadow));
        Shadow.renderer.material.SetTextureOffset("_MainTex", new Vector2(-(scale_shadow-1.0f)/2, -(scale_shadow-1.0f)/2));

        UpdateTextures();

    }

    /// <summary>
    /// Maps the pot textures to the current height. A scale of h with an offset of 1-h shows only
    /// the top h of the texture; for h = 0.3, v runs from 0.7 to 1.0.
    /// </summary>
    private void UpdateTextures()
    {
        float height = height_control;
        MeshZFreezowany.renderer.material.SetTextureScale("_MainTex", new Vector2(1.0f, height ));
        MeshZFreezowany.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 1.0f - height));

        // An x scale of 0 maps every u to the offset 0, so this material samples a single column;
        // the paint rows are written the same across columns 0 to 7.
        MeshZFreezowany.renderer.materials[1].SetTextureScale ("_MainTex", new Vector2 (0.0f, height));
        MeshZFreezowany.renderer.materials[1].SetTextureOffset("_MainTex", new Vector2(0.0f, 1.0f - height));

        // The negative scale flips the clay texture and 1/h repeats it. For h = 0.5 the scale is
        // -2, so the texture appears twice, upside down.
        GlinaMaterial.renderer.material.SetTextureScale("_MainTex", new Vector2(1.0f, -1.0f / height));
    }

    /// <summary>
    /// Makes one pass over all control points, tracking the world y bounds and the point closest in
    /// 3D to grab_point. The strict &lt; keeps the earliest index on ties. The neighbours are the
    /// adjacent array entries, or null at either end of the array.
    /// </summary>
    private void FindNearest(Vector3 grab_point)
    {
        najblizszy_punkt_kontrolny = null;
        min_len = Mathf.Infinity;

        minYPunktyKontrolne = PunktyKontrolne[0].position.y;
        maxYPunktyKontrolne = PunktyKontrolne[0].position.y;
        for (int i = 0; i != PunktyKontrolne.Length; i++)
        {
            if (PunktyKontrolne[i].position.y < minYPunktyKontrolne)
            {
                minYPunktyKontrolne = PunktyKontrolne[i].position.y;
            }
            if (PunktyKontrolne[i].position.y > maxYPunktyKontrolne)
            {
                maxYPunktyKontrolne = PunktyKontrolne[i].position.y;
            }

            float len = Vector3.Distance(PunktyKontrolne[i].position, grab_point);
            if (len < min_len)
            {
                najblizszy_punkt_kontrolny = PunktyKontrolne[i];
                najblizszy_punkt_kontrolny_sasiad1 = null;
                najblizszy_punkt_kontrolny_sasiad2 = null;
                if (i - 1 >= 0)
                {
                    najblizszy_punkt_kontrolny_sasiad1 = PunktyKontrolne[i - 1];
                }
                if (i + 1 <= PunktyKontrolne.Length - 1)
                {
                    najblizszy_punkt_kontrolny_sasiad2 = PunktyKontrolne[i + 1];
                }
    
                min_len = len;
            }
        }
    }

    /// <summary>
    /// Computes the same radius and height-band test as Gniecenie against layer 8 (mask 1 &lt;&lt;
    /// 8), but the outcome stays in the local visible.
    /// </summary>
    private void UpdateCursor()
    {
        RaycastHit[] hits;
        hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input2.mousePosition), Mathf.Infinity, 1 << 8);
        bool visible = false;
        if (hits.Length > 0)
        {
            Vector3 collider_point = hits[0].point;
            // Setting x to 0 projects the hit onto the x=0 plane, so dist below equals |hit.x|.
            collider_point.x = 0;
            FindNearest(hits[0].point);

            Vector3 scale = najblizszy_punkt_kontrolny.localScale;
            scale.y = 0.0f;
            float scale_magnitude = scale.x;
            // Each neighbour adds 15% of its radius, then the total is pulled 40% toward 1. For a
            // nearest of 1.5 with two neighbours of 1.5: 1.5 + 0.45 = 1.95, minus 0.95*0.4, gives
            // about 1.57. An end point has only one neighbour and sums less.
            if (najblizszy_punkt_kontrolny_sasiad1)
            {
                Vector3 scale1 = najblizszy_punkt_kontrolny_sasiad1.localScale;
                scale1.y = 0.0f;
                scale += scale1 * 0.15f;
            }
            if (najblizszy_punkt_kontrolny_sasiad2)
            {
                Vector3 scale2 = najblizszy_punkt_kontrolny_sasiad2.localScale;
                scale2.y = 0.0f;
                scale += scale2 * 0.15f;
            }

            if (scale.x > 1.0f)
            {
                scale_magnitude = scale.x - Mathf.Abs(1.0f - scale.x) * 0.4f;
            }
            else
            {
                scale_magnitude = scale.x + Mathf.Abs(1.0f - scale.x) * 0.4f;
            }

            float dist = Vector3.Distance(collider_point, hits[0].point);
            if (dist < scale_magnitude + 0.5f)
            {
                if (collider_point.y <= maxYPunktyKontrolne + 0.3f && collider_point.y >= minYPunktyKontrolne - 0.5f)
                {
                    visible = true;
                }
            } 
        }


    }

    /// <summary>
    /// Runs each frame while the mouse button is held in Gniecenie, raycasting against this
    /// object's own collider. A vertical drag near the centre changes the height, and horizontal
    /// distance from the axis widens or narrows the nearest control point.
    /// </summary>
    private void Gniecenie()
    {
        RaycastHit hit = new RaycastHit();
        if (Input2.GetMouseButtonUp(0))
        {
            // The sentinel keeps prev_pick_distance below any max_pick, so the next press passes
            // the reshape check on its first frame.
            prev_pick_distance = -10000;
        }
        if (collider.Raycast(Camera.main.ScreenPointToRay(Input2.mousePosition), out hit, Mathf.Infinity))
        {
            Vector3 collider_point = hit.point;
            collider_point.x = 0;

            FindNearest(hit.point);
            // FindNearest has just refreshed the bounds, so the band check uses this frame's
            // profile.
            if (collider_point.y > maxYPunktyKontrolne + 0.3f || collider_point.y < minYPunktyKontrolne - 0.5f)
            {
                return;
            }

            Vector3 diff = hit.point - grab_point;
            grab_point = hit.point;

            if (height_grabbed == false)
            {
                height_grabbed = true;
            }

            Vector3 scale = najblizszy_punkt_kontrolny.localScale;
            scale.y = 0.0f;
            float scale_magnitude = scale.x;
            if (najblizszy_punkt_kontrolny_sasiad1)
            {
                Vector3 scale1 = najblizszy_punkt_kontrolny_sasiad1.localScale;
                scale1.y = 0.0f;
                scale += scale1 * 0.15f;
            }
            if (najblizszy_punkt_kontrolny_sasiad2)
            {
                Vector3 scale2 = najblizszy_punkt_kontrolny_sasiad2.localScale;
                scale2.y = 0.0f;
                scale += scale2 * 0.15f;
            }
            if (scale.x > 1.0f)
            {
                scale_magnitude = scale.x - Mathf.Abs(1.0f - scale.x) * 0.4f;
            }
            else
            {
                scale_magnitude = scale.x + Mathf.Abs(1.0f - scale.x) * 0.4f;
            }

            float dist = Vector3.Distance(collider_point, hit.point);
            if (dist < 0.8f)
            {
                Debug.DrawLine(najblizszy_punkt_kontrolny.transform.position, collider_point, Color.white);
                // Vertical motion is clamped to ±0.2 per frame and scaled by 0.05, so the target
                // moves by at most 0.01 per frame.
                diff.y = Mathf.Clamp(diff.y, -0.2f, 0.2f);
                height_control_target += diff.y * 0.05f;
            }

            // Reloads the full scale, including the y that was zeroed for the radius estimate, so
            // writing it back keeps the point's y scale.
            scale = najblizszy_punkt_kontrolny.localScale;

            if (tool_state != ToolState.None && Mathf.Abs(dist - scale_magnitude) > 0.3f)
            {
                tool_state = ToolState.None;
            }

            if (tool_state == ToolState.None || tool_state == ToolState.Grab)
            {
                tool_state = ToolState.Grab;

                // The reach allowed for reshaping grows with radius. A scale x of 1.25 gives v =
                // 0.5 and max_pick = 1.85.
                float v = Mathf.InverseLerp(0.2f, 2.3f, scale.x);
                float max_pick = Mathf.Lerp(1.35f, 2.35f, v);
                if (prev_pick_distance < max_pick)
                {
                    // Moving outward by more than 0.01 widens x and z by 0.6*dt plus jitter of
                    // ±0.006, and moving inward narrows them. When the pointer is nearly still, x
                    // and z are pulled 90% toward their average, which rounds the section.
                    float len_diff = dist - prev_pick_distance;
                    float widen_speed = 0.6f;
                    if (Mathf.Abs(len_diff) > 0.01f)
                    {
                        if (len_diff > 0)
                        {
                            scale.x += (widen_speed * Time.deltaTime)  + (UnityEngine.Random.value - 0.5f) * 0.012f;
                            scale.z += (widen_speed * Time.deltaTime)  + (UnityEngine.Random.value - 0.5f) * 0.012f;
                        }
                        else
                        {
                            scale.x -= (widen_speed * Time.deltaTime) + (UnityEngine.Random.value - 0.5f) * 0.012f;
                            scale.z -= (widen_speed * Time.deltaTime) + (UnityEngine.Random.value - 0.5f) * 0.012f;
                        }
                    }
                    else
                    {
                        float avg = (scale.x + scale.z) / 2;
                        scale.x = Mathf.Lerp(scale.x, avg, 0.9f);
                        scale.z = Mathf.Lerp(scale.z, avg, 0.9f);
                    }

                    // Keeps every radius within 0.2 to 2.3, the same range the InverseLerp above
                    // uses.
                    scale.x = Mathf.Clamp(scale.x, 0.2f, 2.3f);
                    scale.z = Mathf.Clamp(scale.z, 0.2f, 2.3f);
                }

                prev_pick_distance = dist;

                najblizszy_punkt_kontrolny.localScale = scale;
            }

            najblizszy_punkt_kontrolny.localScale = scale;
        }
    }

    /// <summary>
    /// Enters Gniecenie when the layer-8 hit lies within the nearest point's horizontal scale
    /// magnitude; for x = z = 1 that limit is √2, about 1.41.
    /// </summary>
    private void GrabControlStart()
    {
        RaycastHit[] hits;
        hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input2.mousePosition), Mathf.Infinity, 1 << 8);
        if (hits.Length > 0)
        {
            Vector3 collider_point = hits[0].point;
            collider_point.x = 0;
            FindNearest(hits[0].point);

            Vector3 scale = najblizszy_punkt_kontrolny.localScale;
            scale.y = 0.0f;
            float mag = scale.magnitude;

            float dist = Vector3.Distance(collider_point, hits[0].point);
            if (dist < mag)
            {
                grab_point = hits[0].point;
                tool_mode = ToolMode.Gniecenie;
            }

        }

    }

    /// <summary>
    /// The animation blocks for UnDemo, Demo and Reset run before the demo_mode check, so demo
    /// easing keeps playing while demo mode skips the tool handling below. Nothing runs while
    /// OrderPreview reports a grab.
    /// </summary>
    void Update()
    {
        if (OrderPreview.instance.isGrabbed())
        {
            return;
        }
        if (tool_mode == ToolMode.UnDemo)
        {
            if (save != null)
            {
                height_control_target = unDemo_save.height;

                for (int i = 0; i != PunktyKontrolne.Length; i++)
                {
                    // A factor of 0.2 per frame leaves 0.8^10, about 11% of the gap, after 10
                    // frames; after 1.5 s control returns to None.
                    PunktyKontrolne[i].localScale = Vector3.Lerp(PunktyKontrolne[i].localScale, unDemo_save.Skale[i], 0.2f);
                }
                UpdateHeight();
            }

            if (Time.time > undemo_time + 1.5f)
            {
                tool_mode = ToolMode.None;
            }

        }

        if (tool_mode == ToolMode.Demo)
        {
            // Demo easing is slow (1% for height, 3% for scales), while a new target arrives every
            // 0.5 s from DemoMode.
            height_control_target = Mathf.Lerp(height_control_target, reset_height_random, 0.01f);

            for (int i = 0; i != PunktyKontrolne.Length; i++)
            {
                PunktyKontrolne[i].localScale = Vector3.Lerp(PunktyKontrolne[i].localScale, reset_scales_random[i], 0.03f);
            }
            UpdateHeight();
        }

        if (tool_mode == ToolMode.Reset)
        {
            height_control_target = Mathf.Lerp(height_control_target, reset_height_random, 0.2f);

            for (int i = 0; i != PunktyKontrolne.Length; i++)
            {
                PunktyKontrolne[i].localScale = Vector3.Lerp(PunktyKontrolne[i].localScale, reset_scales_random[i], 0.2f);
            }
            UpdateHeight();

            // After 1.5 s of easing toward the random shape, control returns to sculpting.
            if (Time.time >= reset_start_time + 1.5f)
            {
                tool_mode = ToolMode.Gniecenie;
            }
        }

        if (demo_mode)
        {
            DemoMode();
            return;
        }

        if (tool_mode == ToolMode.None || tool_mode == ToolMode.Wypalanie)
        {
            PotterWheel.instance.setPredkoscObrotu(1);
        }

        if (tool_mode == ToolMode.Gniecenie)
        {
            PotterWheel.instance.setPredkoscObrotu(16);
            UpdateHeight();
            if (Input2.GetMouseButton(0))
            {
                Gniecenie();
            }


            if (Input2.GetMouseButtonUp(0))
            {
                // Baking only on release keeps the per-frame cost of dragging low.
                MeshFilterDzbanka.BakeMesh(meshas );

                height_grabbed = false;
                tool_state = ToolState.None;
            }
        }

        if (tool_mode == ToolMode.Malowanie)
        {
            PotterWheel.instance.setPredkoscObrotu(0.2f);
            Malowanie();
        }

        if (tool_mode == ToolMode.Wypalanie)
        {
		    OrderPreview.instance.HeightFix();
        }
    }

    /// <summary>
    /// Each snapshot is taken at the start of a stroke, so popping the latest one restores the
    /// colours from before that stroke. The pot is then rebaked and OrderPreview is refreshed.
    /// </summary>
    public void UndoFarbe()
    {
        if (save.historia_farby.Count > 0)
        {
            Color[] tex_data = save.historia_farby[save.historia_farby.Count - 1];
            TeksturaKolorow.SetPixels(tex_data);
            TeksturaKolorow.Apply();
            save.historia_farby.RemoveAt(save.historia_farby.Count - 1);
            BakeCamera.instance.Bake();
            OrderPreview.instance.UpdatePodobienswo();
        }
    }

    /// <summary>
    /// Restores all 32 pattern rows from the latest snapshot and reapplies each one. MakeSaveWzorek
    /// changes the selected brush for each row, so the player's selection is saved first and
    /// reselected afterwards.
    /// </summary>
    public void UndoWzorek()
    {
        if (save.historia_wzorkow.Count > 0)
        {
            Materialy prev_znaczek = wybrany_material;

            PasekWzorkow[] prev = save.historia_wzorkow[save.historia_wzorkow.Count - 1];
            for (int i = 0; i != 32; i++)
            {
                save.save_wzorkow[i].material_id = prev[i].material_id;
                save.save_wzorkow[i].pasek_y = prev[i].pasek_y;

                instance.MakeSaveWzorek(i, save.save_wzorkow[i].material_id, save.save_wzorkow[i].pasek_y);
            }
            save.historia_wzorkow.RemoveAt(save.historia_wzorkow.Count - 1);
            ClearMemory();
            SetZnaczek(prev_znaczek, false);
            BakeCamera.instance.Bake();
        }
        OrderPreview.instance.UpdatePodobienswo();
    }

    /// <summary>
    /// For each touch that hits layer 8 within the radius and below the top control point, this
    /// either shows a marker and places a pattern on release (Wzorki), or blends paint into
    /// TeksturaKolorow (Farby). The nearest-point search here uses locals and leaves FindNearest's
    /// fields unchanged.
    /// </summary>
    private void Malowanie()
    {
        float scale_magnitude = 0.0f;
        float dist = 0.0f;
        Vector3 znaczek_pos = Vector3.zero;

        if (wybrany_material == null || malowanie_mode == MalowanieMode.None) return;

        ClearMarker();

        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            if (malowanie_mode == MalowanieMode.Farby)
            {
                // Arms one history snapshot per press; the first paint write of the stroke
                // consumes it.
                history_button_down = true;
            }
        }

        for (int touch_id = 0; touch_id != Input3.touches.Count; touch_id++)
        {
            RaycastHit[] hits;
            hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input3.touches[touch_id].position), Mathf.Infinity, 1 << 8);
            if (hits.Length > 0)
            {
                if (Input3.Button(touch_id) || Input3.ButtonUp(touch_id)) 
                {
                    znaczek_pos = hits[0].point;
                    znaczek_pos.x = 0;
                    Debug.DrawLine(znaczek_pos, znaczek_pos + Vector3.right * 10);
                    Transform najblizszy_punkt_kontrolny = null;
                    float min_len = Mathf.Infinity;
                    for (int u = 0; u != PunktyKontrolne.Length; u++)
                    {
                        float len = Vector3.Distance(PunktyKontrolne[u].position, hits[0].point);
                        if (len < min_len)
                        {
                            najblizszy_punkt_kontrolny = PunktyKontrolne[u];
                            min_len = len;
                        }
                    }

                    Vector3 scale = najblizszy_punkt_kontrolny.localScale;
                    scale.y = 0.0f;
                    scale_magnitude = scale.x;
                    if (scale.x > 1.0f)
                    {
                        scale_magnitude = scale.x - Mathf.Abs(1.0f - scale.x) * 0.4f;
                    }
                    else
                    {
                        scale_magnitude = scale.x + Mathf.Abs(1.0f - scale.x) * 0.4f;
                    }
                                      
                    dist = Vector3.Distance(znaczek_pos, hits[0].point);

                    // Maps the depth below the top point to a 32-row marker index. With the top at
                    // 3.0 and a touch at 1.5: (1.8/6*32*1.02) = 9.79 → 9, then 32-9 = 23, then +2
                    // gives row 25.
                    int pos_y = (int)((PunktyKontrolne[PunktyKontrolne.Length - 1].transform.position.y- znaczek_pos.y + 0.3f)/6.0f*32.0f*1.02f);
                    pos_y = 32-pos_y;
					pos_y = Mathf.Clamp (pos_y + 2, 0, 32);
                    if (dist < scale_magnitude)
                    {
                        if (znaczek_pos.y < PunktyKontrolne[PunktyKontrolne.Length - 1].transform.position.y)
                        {
                            if (malowanie_mode != MalowanieMode.Farby)
                            {
                                PasteMarker(pos_y, wybrany_material.Height);
                            }

                            if (history_button_down == true && malowanie_mode == MalowanieMode.Farby)
                            {
                                UpdateHistorieMalowania();
                                history_button_down = false;
                            }


                            if (malowanie_mode == MalowanieMode.Farby)
                            {
                                // Paint uses 64 rows in pairs. Same example: (1.3/6*32*1.02) =
                                // 7.07 → 7, doubled to 14, then 64-14 = 50, clamped to at most 62
                                // so that row pos_y+1 exists.
                                pos_y = (int)((PunktyKontrolne[PunktyKontrolne.Length - 1].transform.position.y - znaczek_pos.y-0.2f) / 6.0f * 32.0f*1.02f)*2;
                                pos_y = 64 - pos_y;
                                pos_y = Mathf.Clamp(pos_y, 0, 64-2);
                                PasteFarbe(pos_y);
                            }
                        }
                    }
                }

                if (Input3.ButtonUp(touch_id) && dist < scale_magnitude)
                {
                    if (znaczek_pos.y < PunktyKontrolne[PunktyKontrolne.Length - 1].transform.position.y)
                    {
                        if (malowanie_mode == MalowanieMode.Wzorki)
                        {
                            // Pattern start row. Same example with a brush Height of 3: 9 - 3 - 2
                            // gives row 4. A snapshot is taken only if PasteMarker lit at least
                            // one row this frame.
                            int znaczek_pos_y = (int)((PunktyKontrolne[PunktyKontrolne.Length - 1].transform.position.y - znaczek_pos.y + 0.3f) / 6.0f * 32.0f*1.02f);
                            znaczek_pos_y = znaczek_pos_y - wybrany_material.Height;
                            znaczek_pos_y -= 2;
                            if (podswietlonyPasek == true)
                            {
                                UpdateHistorieWzorkow(znaczek_pos_y);
                            }
                            PasteTexture(znaczek_pos_y);
                        }
                        history_button_down = false;
                    }
                }

            }


            // On release, OrderPreview is refreshed and the marker is cleared, whether or not the
            // touch hit the pot.
            if (Input3.ButtonUp(touch_id))
            {
                OrderPreview.instance.UpdatePodobienswo();
                ClearMarker();
            }

        }  // end : for
    }

    // poniewaz 0-31 pasek uzywany do markera (pionowe czesci wzorka)
    // musi byc zapamietane jego przesuniecie i nie mozna na lapu  tego najpierw robic
    // teraz to cache tylko przechowywuje hostorie wzorkow
    bool history_button_down;
    float pad_hold_timer;
    float prev_move_magnitude;
    /// <summary>
    /// Stores a full pixel copy. Removing only when the count is above 10 caps the history at 11
    /// entries.
    /// </summary>
    private void UpdateHistorieMalowania()
    {
        Color[] kopia = TeksturaKolorow.GetPixels();
        if (save.historia_farby.Count > 10)
        {
            save.historia_farby.RemoveAt(0);
        }
        save.historia_farby.Add(kopia);
        save.history_updated = false;
    }

    /// <summary>
    /// Snapshots the 32 pattern rows, again capped at 11, then assigns the brush's rows. Rows
    /// outside 0..31 are clamped onto the edge, where the last write wins: a start of -2 with
    /// Height 3 leaves row 0 holding slice 2.
    /// </summary>
    private void UpdateHistorieWzorkow(int id_paska)
    {
        if (Znaczek == null)
            return;

        PasekWzorkow[] kopia = new PasekWzorkow[32];
        for (int k = 0; k != 32; k++)
        {
            kopia[k] = new PasekWzorkow();
            kopia[k].material_id = save.save_wzorkow[k].material_id;
            kopia[k].pasek_y = save.save_wzorkow[k].pasek_y;
        }
        if (save.historia_wzorkow.Count > 10)
        {
            save.historia_wzorkow.RemoveAt(0);
        }
        save.historia_wzorkow.Add(kopia);
        for (int i = 0; i != wybrany_material.Height; i++ )
        {
            int pasek_y = Math.Min(31, Math.Max(0, id_paska + i));
            save.save_wzorkow[pasek_y].material_id = wybrany_material.id;
            save.save_wzorkow[pasek_y].pasek_y = i;
        }
        save.history_updated = false;
    }

    /// <summary>
    /// Takes the painted span in rows from the height of the profile; a span of 3.0 gives
    /// (3/6*32*1.02)*2 = 32.64 → 32. It then checks that many trailing entries of GetPixels, which
    /// Unity orders from the bottom row up: each must be grey with r at most 0.05.
    /// </summary>
    public bool isWholeBlack()
    {
        int pos_y = (int)((((PunktyKontrolne[PunktyKontrolne.Length - 1]).transform.position.y - ((PunktyKontrolne[0]).transform.position.y) )/6.0f*32.0f*1.02f) * 2); 
        Color[] pixels = TeksturaKolorow.GetPixels();
        for (int i = pixels.Length - pos_y ; i< pixels.Length; i++)
        {
            if (pixels[i].r != pixels[i].g || pixels[i].g != pixels[i].b)
                return false;

            if (pixels[i].r > 0.05f)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Blends 3% toward the brush colour on each call, so holding still builds up paint: after 23
    /// frames about 0.97^23 ≈ 50% of the original colour remains. Each of the two rows is blended
    /// from its own column-0 value.
    /// </summary>
    private void PasteFarbe(int pos_y)
    {
        Color new_color = TeksturaKolorow.GetPixel(0, pos_y);

        new_color = Color.Lerp(new_color, znaczek_data[0], 0.03f);
        TeksturaKolorow.SetPixel(0, pos_y, new_color);
        TeksturaKolorow.SetPixel(1, pos_y, new_color);
        TeksturaKolorow.SetPixel(2, pos_y, new_color);
        TeksturaKolorow.SetPixel(3, pos_y, new_color);
        TeksturaKolorow.SetPixel(4, pos_y, new_color);
        TeksturaKolorow.SetPixel(5, pos_y, new_color);
        TeksturaKolorow.SetPixel(6, pos_y, new_color);
        TeksturaKolorow.SetPixel(7, pos_y, new_color);
        if (pos_y + 1 <= 64 - 1)
        {
            Color new_color1 = TeksturaKolorow.GetPixel(0, pos_y + 1);
            new_color1 = Color.Lerp(new_color1, znaczek_data[0], 0.03f);
            TeksturaKolorow.SetPixel(0, pos_y + 1, new_color1);
            TeksturaKolorow.SetPixel(1, pos_y + 1, new_color1);
            TeksturaKolorow.SetPixel(2, pos_y + 1, new_color1);
            TeksturaKolorow.SetPixel(3, pos_y + 1, new_color1);
            TeksturaKolorow.SetPixel(4, pos_y + 1, new_color1);
            TeksturaKolorow.SetPixel(5, pos_y + 1, new_color1);
            TeksturaKolorow.SetPixel(6, pos_y + 1, new_color1);
            TeksturaKolorow.SetPixel(7, pos_y + 1, new_color1);
        }
        TeksturaKolorow.Apply(false);

        BakeCamera.instance.Bake();

        // Exact colour equality decides whether a colour is new; the flag turns true once three
        // distinct colours are recorded and is not checked for more.
        bool found_color = false;
        for ( int i = 0; i < usedColorsNo; i++ )
        {
            if ( usedColors[i] == znaczek_data[0] )
            {
                found_color = true;
            }
        }
        if ( !found_color )
        {
            if ( usedColorsNo < 3 ) 
            {
                usedColors[usedColorsNo++] = znaczek_data[0];
            }

            if ( usedColorsNo == 3 )
            {
                used3DifferentColors = true;
            }
            else
            {
                used3DifferentColors = false;
            }
        }
    }

    /// <summary>
    /// Rewrites the cached array to transparent and uploads it; TeksturaMarkera must keep the size
    /// it had when Start allocated the array.
    /// </summary>
    public void ClearMarker()
    {
        if (empty_marker == null) return;
        for (int i = 0; i != empty_marker.Length; i++)
        {
            empty_marker[i] = new Color(0, 0, 0, 0);
        }
        TeksturaMarkera.SetPixels(empty_marker);
        TeksturaMarkera.Apply(false);
    }

    /// <summary>
    /// Lights rows pos_y up to min(pos_y+height, 32) - 1. The brightness 0.5 + PingPong(t, 0.5)
    /// pulses between 0.5 and 1.0 once per second. podswietlonyPasek records whether any row was
    /// lit.
    /// </summary>
    private void PasteMarker(int pos_y, int height)
    {
        if (height == 0) height = 1;

        Color marker_color;
        float mig = 0.5f + Mathf.PingPong(Time.time, 0.5f);
        marker_color.r = mig;
        marker_color.g = mig;
        marker_color.b = mig;
        marker_color.a = mig;

        int limit = Mathf.Clamp(pos_y + height, 0, 32);
        podswietlonyPasek = false;
        for (int i = pos_y; i != limit; i++)
        {
            podswietlonyPasek = true;
            TeksturaMarkera.SetPixel(0, i, marker_color);
            TeksturaMarkera.SetPixel(1, i, marker_color);
            TeksturaMarkera.SetPixel(2, i, marker_color);
            TeksturaMarkera.SetPixel(3, i, marker_color);
            TeksturaMarkera.SetPixel(4, i, marker_color);
            TeksturaMarkera.SetPixel(5, i, marker_color);
            TeksturaMarkera.SetPixel(6, i, marker_color);
            TeksturaMarkera.SetPixel(7, i, marker_color);
        }
        TeksturaMarkera.Apply(false);
    }

    /// <summary>
    /// Spreads the brush over Height stripe rows, each showing one slice. With Height 4 the offsets
    /// are 1, 0.75, 0.5 and 0.25 with a y scale of -0.25, so each row samples a quarter downward
    /// from its offset. Rows outside 0..31 are skipped but still use up a slice.
    /// </summary>
    private void PasteTexture(int pos_y)
    {
        float rozstaw = 0.0f;
        float rozmiar = 1.0f / wybrany_material.Height;
        for (int i = 0; i != wybrany_material.Height; i++)
        {
            if (pos_y >= 0 && pos_y <= 31)
            {
                Stripes[pos_y].material.SetTexture("_MainTex", Znaczek);
                Stripes[pos_y].material.SetTextureOffset("_MainTex", new Vector2(0.0f, 1.0f-rozstaw));
                Stripes[pos_y].material.SetTextureScale("_MainTex", new Vector2(wybrany_material.TilingX, -rozmiar));
            }
            pos_y++;
            rozstaw += rozmiar;
        }
        BakeCamera.instance.Bake();
    }

    /// <summary>
    /// Sets one stripe row to slice pasek_y, using wybrany_material.Height; the caller must have
    /// selected the matching brush first.
    /// </summary>
    private void PasteTexturePasek(int pos_y, int pasek_y)
    {
        float rozmiar = 1.0f / wybrany_material.Height;
        float rozstaw = rozmiar * pasek_y;
        if (pos_y >= 0 && pos_y <= 31)
        {
            Stripes[pos_y].material.SetTexture("_MainTex", Znaczek);
            Stripes[pos_y].material.SetTextureOffset("_MainTex", new Vector2(0.0f, 1.0f - rozstaw));
            Stripes[pos_y].material.SetTextureScale("_MainTex", new Vector2(wybrany_material.TilingX, -rozmiar));
        }
    }


    /// <summary>
    /// Reapplies one saved pattern row by selecting its brush and drawing its slice. Empty entries
    /// (Reset writes -1) are looked up under a fixed substitute id, and the call stops if no brush
    /// texture results.
    /// </summary>
    public void MakeSaveWzorek(int pozycja_y, int material_id, int pasek_y)
    {
        if (material_id == -1)
        {
            material_id = 200;
        }

        Materialy znaczek = Inventory.instance.getInventoryItemByID(material_id);
        SetZnaczek(znaczek, false);
        if (Znaczek == null)
        {
            return;
        }

        int pos_y = pozycja_y;
        // Version 0 saves count rows one lower and slices in the opposite order; Save writes
        // version 1, which is applied as stored.
        if (save.version == 0)
        {
            pos_y--;
            PasteTexturePasek(pos_y, znaczek.Height - pasek_y - 1);
        }
        else
        {
            PasteTexturePasek(pos_y, pasek_y);
        }
    }
    /// <summary>
    /// With instant, this resets everything at once: clay texture, stripes, paint, colour tracking,
    /// pattern rows with their history, and a new random shape. Otherwise it depends on the mode:
    /// in Gniecenie it animates a new shape for 1.5 s, in Malowanie or None it clears paint and
    /// patterns along with both histories and keeps the shape, and in demo mode it moves one
    /// control point.
    /// </summary>
    public void Reset(bool instant)
    {
        if (instant)
        {

            if (wybrana_glina == null)
            {
                wybrana_glina = Inventory.instance.DefaultGlina;
            }
            GlinaMaterial.renderer.material.SetTexture("_MainTex", (Texture2D)Resources.Load("_brushes/" + wybrana_glina.TeksturaName));
            GlinaMaterial.renderer.material.SetTextureScale("_MainTex", Vector2.one);

            for (int i = 0; i != Stripes.Length; i++)
            {
                Stripes[i].material.SetTexture("_MainTex", null);
            }
            FillTexture(TeksturaKolorow, ClearColor);
            usedColors = new Color[3];
            usedColorsNo = 0;
            if (save != null)
            {
                for (int i = 0; i != 32; i++)
                {
                    save.save_wzorkow[i].material_id = -1;
                    save.save_wzorkow[i].pasek_y = 0;
                }

                save.historia_wzorkow.Clear();

            }

            makeRandomDzbanek(instant);
            OrderPreview.instance.UpdatePodobienswo();
            BakeCamera.instance.Bake();
            return;
        }

        // Reset
        if (!demo_mode)
        {

            if (tool_mode == ToolMode.Gniecenie)
            {
                tool_mode = ToolMode.Reset;
                reset_start_time = Time.time;

                makeRandomDzbanek(instant);
            }

            if (tool_mode == ToolMode.Malowanie || tool_mode == ToolMode.None)
            {
                for (int i = 0; i != Stripes.Length; i++)
                {
                    Stripes[i].material.SetTexture("_MainTex", null);
                }
                FillTexture(TeksturaKolorow, ClearColor);
				
                if (save != null)
                {
                    for (int i = 0; i != 32; i++)
                    {
                        save.save_wzorkow[i].material_id = -1;
                        save.save_wzorkow[i].pasek_y = 0;
                    }
                    save.historia_wzorkow.Clear();
                    save.historia_farby.Clear();
                    BakeCamera.instance.Bake();

                }
            }
        }
        else
        {
            //demo mode

            tool_mode = ToolMode.Demo;
            reset_start_time = Time.time;

            makeRandomDzbanekDemo(instant);
        }
        OrderPreview.instance.UpdatePodobienswo();
    }

    /// <summary>
    /// Chooses a height from 0.2 to 0.4 and independent x and z radii from 0.9 to 1.1. When not
    /// instant, only the targets change, and Update eases toward them.
    /// </summary>
    private void makeRandomDzbanek(bool instant)
    {
        reset_height_random = 0.3f + UnityEngine.Random.Range(-0.1f, 0.1f);

        if (instant)
        {
            height_control = reset_height_random;
            height_control_target = reset_height_random;
        }

        for (int i = 0; i != PunktyKontrolne.Length; i++)
        {
            Vector3 v;
            v.x = UnityEngine.Random.Range(0.9f, 1.1f);
            v.y = 1.0f;
            v.z = UnityEngine.Random.Range(0.9f, 1.1f);
            reset_scales_random[i] = v;
            if (instant)
            {
                PunktyKontrolne[i].localScale = v;
            }
        }
        UpdateHeight();
    }

    /// <summary>
    /// Reshapes one control point per call: a radius of 0.3 to 2.0, with z within ±0.2 of x. The
    /// height is kept until the index wraps, then a new one from 0.3 to 0.9 is drawn. At one call
    /// per 0.5 s, a pass over N points takes N/2 seconds.
    /// </summary>
    private void makeRandomDzbanekDemo(bool instant)
    {
        reset_height_random = height_control;

        int new_ctrl = demo_ctrl_point;
        demo_ctrl_point ++;
        if (demo_ctrl_point == PunktyKontrolne.Length)
        {
            reset_height_random =  0.5f + UnityEngine.Random.Range(-0.2f, 0.4f);

            demo_ctrl_point = 0;

        }

        for (int i = 0; i != PunktyKontrolne.Length; i++)
        {
            if (i == new_ctrl)
            {
                Vector3 v;
                v.x = UnityEngine.Random.Range(0.3f, 2.0f);
                v.y = 1.0f;
                v.z = v.x + UnityEngine.Random.Range(-0.2f, 0.2f);
                reset_scales_random[i] = v;
            }
        }
        UpdateHeight();
    }

    public void ActivateMode(ToolMode new_mode)
    {
        tool_mode = new_mode;
    }

    /// <summary>
    /// The selection means clay while sculpting and a brush or ornament while painting; other modes
    /// ignore it.
    /// </summary>
    public void onSelectorButton(Materialy selection)
    {
        if (tool_mode == ToolMode.Gniecenie)
        {
            SetGlinka(selection);
        }

        if (tool_mode == ToolMode.Malowanie)
        {
            SetZnaczek(selection, true);
        }
    }

    /// <summary>
    /// The mesh and its seam data are set before SkinnedMesh.Init runs. save must already exist,
    /// because its flag is touched first.
    /// </summary>
    public void SetMesh(Materialy_Ornament new_mesh)
    {
        save.history_updated = false;
        if (new_mesh)
        {
            MeshFilterDzbanka.sharedMesh = new_mesh.Mesh;
            SkinnedMesh.instance.Szew = new_mesh.GetSzew();
        }
        else
        {
            MeshFilterDzbanka.sharedMesh = MeshDefaultowy.Mesh;
            SkinnedMesh.instance.Szew = MeshDefaultowy.GetSzew();
        }
        SkinnedMesh.instance.Init();
    }

    /// <summary>
    /// Records the clay in the save and shows its unfired look through Wypal(false).
    /// </summary>
    public void SetGlinka(Materialy nowa_glinka)
    {
        if (nowa_glinka == null)
            return;

        save.glinka_id = nowa_glinka.id;
        wybrana_glina = nowa_glinka;
        Wypal(false);
        BakeCamera.instance.Bake();

    }

    public void ClearMemory()
    {
        System.GC.Collect();
    }

    /// <summary>
    /// A brush becomes the current material and texture; pixels are cached only for Farba brushes,
    /// so PasteFarbe keeps the colour of the last one. An ornament does not change the brush: it is
    /// recorded and PotterWheel swaps the pot. A null selection clears the brush.
    /// </summary>
    public void SetZnaczek(Materialy nowy_znaczek, bool clear_memory)
    {
        if (nowy_znaczek != null)
        {
            if (nowy_znaczek.Kategoria != ShopCategory.Ornaments)
            {
                    wybrany_material = nowy_znaczek;
                    Znaczek = (Texture2D)Resources.Load("_brushes/" + nowy_znaczek.TeksturaName);
                    if (nowy_znaczek.Farba == true)
                    {
                        znaczek_data = Znaczek.GetPixels();
                    }
            }
            else
            {
                new_ornament = (Materialy_Ornament)nowy_znaczek.gameObject.GetComponent(typeof(Materialy_Ornament));
                save.ornament_id = nowy_znaczek.id;
                PotterWheel.instance.PodmienDzbanekOrnament();
            }
            if (clear_memory)
            {
                ClearMemory();
            }
        }
        else
        {
            wybrany_material = null;
            Znaczek = null;
        }
    }

    public void ChangeMesh()
    {
        SetMesh(new_ornament);
    }

    public DzbanekSave getSave()
    {
        return save;
    }

    /// <summary>
    /// Stores height, radii and 32 colours sampled from every second row (PasteFarbe paints row
    /// pairs) as TempDzban, and marks the session as saved. save.Skale must hold at least one entry
    /// per control point.
    /// </summary>
    public void Save()
    {
        if (save == null) return;       

        save.height = height_control;
        save.version = 1;
        save.save_farby = new Color[32];
        for (int i = 0; i != 32; i++)
        {
            save.save_farby[i] = TeksturaKolorow.GetPixel(0, i * 2);
        }
        for (int i = 0; i != PunktyKontrolne.Length; i++)
        {
            save.Skale[i] = PunktyKontrolne[i].localScale;
        }

        SaveGame.SetObject("TempDzban", save);
        PlayerPrefs.SetInt("QuitWasOK", 1);
    }

    //wypal false - wersja testowa shadera
    //wypal true - wersja ostateczna
    public void Wypal(bool mode)
    {	
        int bump_index = 0;
        if (save != null)
        {
            bump_index = save.bump_id;
        }
        
        if (mode)
        {
            MeshZFreezowany.material.SetTexture("_MainTex", BakeCamera.instance.getBakedTexture());

            int index = Mathf.Clamp(bump_index, 0, wybrana_glina.TeksturaBump.Length-1);
            MeshZFreezowany.material.SetTexture("_BumpMap", (Texture2D)Resources.Load("_brushes/" + wybrana_glina.TeksturaBump[index]));

            index = Mathf.Clamp(bump_index, 0, wybrana_glina.TeksturaBurnedName.Length-1);
            GlinaMaterial.renderer.material.SetTexture("_MainTex", (Texture2D)Resources.Load("_brushes/" + wybrana_glina.TeksturaBurnedName[index]));

            // Reapplies the height mapping to the newly assigned main texture.
            UpdateTextures();
            MeshZFreezowany.renderer.material.SetColor("_SpecColor", wybrana_glina.Specular);
            MeshZFreezowany.renderer.material.SetFloat("_Shininess", wybrana_glina.Shines);
            BakeCamera.instance.Bake();
        }
        else
        {
            MeshZFreezowany.renderer.material.SetTexture("_MainTex", (Texture2D)Resources.Load("_brushes/" + wybrana_glina.TeksturaName));
            MeshZFreezowany.renderer.material.SetTextureOffset("_MainTex", new Vector2(0,0));
            MeshZFreezowany.renderer.material.SetTextureScale("_MainTex", new Vector2(1, 1));
			
            MeshZFreezowany.material.SetTexture("_BumpMap", ModelowanieBump);

            MeshZFreezowany.renderer.material.SetTextureOffset("_BumpMap", new Vector2(0.0f, 0.0f));
            MeshZFreezowany.renderer.material.SetTextureScale("_BumpMap", new Vector2(1.0f, 1.0f));

            MeshZFreezowany.renderer.material.SetColor("_SpecColor",default_specular_color);
            MeshZFreezowany.renderer.material.SetFloat("_Shininess", default_specular_shines);
        }
    }

    public void Load(string name)
    {
        wybrana_glina = Inventory.instance.DefaultGlina;
        // Resetting first clears stripes, paint and pattern rows before any stored state is
        // applied.
        Reset(true);

        // The as cast gives null for a result that is not a DzbanekSave, and that case takes the
        // fresh-pot branch below.
        save = SaveGame.GetObject(name, typeof(DzbanekSave)) as DzbanekSave;
        PlayerPrefs.SetString("PrintShopPot", PlayerPrefs.GetString(name));

        if ( save != null )
        {
            height_control = save.height;
            wybrana_glina = Inventory.instance.getInventoryItemByID(save.glinka_id);        
            // An id that does not resolve falls back to the default clay, so Wypal always has a
            // clay to read.
            if ( wybrana_glina == null )    // error correction  
            {	
                wybrana_glina = Inventory.instance.DefaultGlina;
            }

            Materialy ornament = Inventory.instance.getInventoryItemByID(save.ornament_id);    
            if (ornament == null)
            {	
                SetMesh(null);
            }else
            {
                Materialy_Ornament ornament_classname = (Materialy_Ornament)ornament.gameObject.GetComponent(typeof(Materialy_Ornament));	
                new_ornament = ornament_classname;
                SetMesh(ornament_classname);
            }

            for (int i = 0; i != PunktyKontrolne.Length; i++)
            {
                PunktyKontrolne[i].localScale = save.Skale[i];
            }

            height_control_target = height_control;
            UpdateHeight();
            SaveGame.instance.loadHistory(save);

            // Named saves and TempDzban in Edit state are shown fired; any other TempDzban shows
            // the unfired clay.
            if (name != "TempDzban")
            {
                Wypal(true); 
            }
            else if (SaveGame.getCreateState() == CreateState.Edit)
            {
                Wypal(true);
            }
            else
            {
                // show glaze
                Wypal(false);
            }
        }
        else
        {
            save = new DzbanekSave();
            Reset(true);
			Wypal(false);
            GlinaMaterial.renderer.material.SetTexture("_MainTex", (Texture2D)Resources.Load("_brushes/" + wybrana_glina.TeksturaName));
            SetMesh(null);   
        }

        // Snapping the target avoids a visible ease after loading.
        height_control_target = height_control;
        UpdateHeight();

        wybrany_material = null;
        ClearMarker();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Moves the target 0.5% of the way toward height on each call, so repeated calls converge
    /// slowly.
    /// </summary>
    public void HeightFix(float height)
    {
        height_control_target = Mathf.Lerp(height_control_target, height, 0.005f);
        UpdateHeight();
    }

    /// <summary>
    /// Saves when the app is paused unless the active menu is flagged NieZapisujDzbanka; resuming
    /// first clears isAlertPause.
    /// </summary>
    private void OnApplicationPause(bool aPause)
    {
        if (aPause == false)
        {
            PlayerPrefs.SetString( "isAlertPause", string.Empty );
        }

        if (GameMenu.instance && GameMenu.instance.AktywneMenu.NieZapisujDzbanka)
        {
            return;
        }

        if (aPause)
        {
            Save();
        }
    }

    /// <summary>
    /// Writes one prepared row per texture line, then uploads once without mipmaps.
    /// </summary>
    private void FillTexture(Texture2D tex, Color col)
    {
        Color[] row = new Color[tex.width];
        for (int i = 0; i != tex.width; i++)
        {
            row[i] = col;
        }

        for (int i = 0; i != tex.height; i++)
        {
            tex.SetPixels(0, i, tex.width, 1, row);
        }
        tex.Apply(false);
    }

    /// <summary>
    /// Turning demo on saves first so the player's pot is in TempDzban. Turning it off reads that
    /// save back, and Update then eases toward it in UnDemo for 1.5 s.
    /// </summary>
    public void EnableDemoMode(bool onoff)
    {
        demo_mode = onoff;
        demo_timer = Time.time;
        if (onoff == true)
        {
            Save();
        }

        if (onoff == false)
        {
            tool_mode = ToolMode.UnDemo;
            undemo_time = Time.time;
            unDemo_save = SaveGame.GetObject("TempDzban", typeof(DzbanekSave)) as DzbanekSave;
        }
    }

    public void LosujBumpa()
    {
        if (save != null)
        {
            // The integer Range excludes its upper bound, so the id always indexes TeksturaBump.
            save.bump_id = UnityEngine.Random.Range(0, wybrana_glina.TeksturaBump.Length);
        }
    }

    /// <summary>
    /// Makes a new demo step every 0.5 s through Reset(false), which in demo mode moves the next
    /// control point.
    /// </summary>
    void DemoMode()
    {
        if (demo_mode == false) return;
        if ( Time.time > demo_timer + 0.5f )
        {
            demo_timer = Time.time;
            Reset(false);
        }
    }


#region texture intensity value

    /// <summary>
    /// Cached from MeshZFreezowany in Start and restored by Wypal(false).
    /// </summary>
    private Color default_specular_color;
    private float default_specular_shines;
#endregion
}
