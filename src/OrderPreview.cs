/*
 * Shows the ordered item's photo from the current mail and lets the player drag and pinch-scale
 * it. It scores how closely the item being made matches the order and runs the send sequence. Each
 * frame movePhotoFrame clamps target and eases PhotoFrame toward it. While an order is active,
 * Update also recomputes the shape and paint scores that light two rows of stars. SendOrder
 * snapshots the summed scores, pays out above 140 of a possible 200, removes the sent item from
 * the collection and sets sending; OrderSent clears sending, records the reply result from that
 * snapshot and parks the frame.
 */
using UnityEngine;
using System;

public class OrderPreview : MonoBehaviour
{
    private Camera GUICamera;

    public GameObject Photo;
    public GameObject Slider;
    public GameObject PhotoFrame;
    public GameObject ProgressBarBox;
    public GameObject ProgressBar;
    public GameObject[] GwiazdkiKsztaltu;
    public GameObject[] GwiazdkiZnaczkow;
    public GameObject QuestPicture;

    private Vector3 orginal_photo_pos;
    public bool activated;
    private DzbanekSave ordered;
    private Vector3 orginal_scale;
    private float scale;

    public float Progress;
    [HideInInspector]
    public bool sending;

    /// <summary>
    /// Each shape pass adds 0 to 100 and each paint pass adds its percentage, including Update's
    /// per-frame passes; only SendOrder resets it.
    /// </summary>
    private float full_podobienstwo;
    /// <summary>
    /// SendOrder's snapshot of one shape pass plus one paint pass, so at most 200.
    /// </summary>
    private float policzone_podobienstwo;

    private float delayed_mouse_down_timer;
    private bool delayed_mouse_down;
    
    public static OrderPreview instance = null;
    private MenuSelector collection_selector;
    private RaycastHit mousePoint;
    private bool bigPhoto;
    private bool PictureFrameVisible;

    private MenuState oldState;

    private Vector3 grab_point;
    private Vector3 grab_mouse_point;
    private bool grab;
    private bool grab_scale;
    private Vector3 target;
    /// <summary>
    /// photo_scale is the wanted zoom in 0..1; the frame scale is SmoothStep(1, 2,
    /// photo_scale_set), so 0 gives 1x and 1 gives 2x.
    /// </summary>
    private float photo_scale;
    private float photo_scale_set;
    private float touch_delta;
    private float grab_touch_delta;

    /// <summary>
    /// Stored by MoveToCenter, restored by MoveToSaved and overwritten by OrderSent.
    /// </summary>
    private Vector3 saved_pos;
    private float saved_scale;

    public Action onSendOrder;
    public Action onOrderSent;


    private void Awake()
    {
		// A second instance only logs; the newest one still replaces the static reference.
		if (instance != null) {

			Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
		}
		instance = this;
	}

    Texture org_photo_texture;

    // Use this for initialization
    void Start()
    {
        // Kept so UpdatePhoto can restore the default picture before showing a mail's picture.
        org_photo_texture = Photo.renderer.material.GetTexture("_MainTex");
        GUICamera = GameMenu.instance.GUICamera;
        scale = 1;

        
        activated = false;

        ProgressBarBox.SetActiveRecursively(false);

        sending = false;

        // The frame first eases toward its off-screen spot, then target starts at the frame's own
        // position.
        movePhotoFrame();
        target = PhotoFrame.transform.localPosition;

    }

    // Update is called once per frame
    void Update()
    {
        Bounds GUIbounds = new Bounds(Vector3.zero, Vector3.zero);
        GUIbounds.SetMinMax(GUICamera.ScreenToWorldPoint(new Vector3(0, 0, 0)), GUICamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)));

        movePhotoFrame();

        if (ordered != null && activated)
        {
            // In Edit state scores are only recomputed while history_updated is false;
            // UpdatePaintPodobienstwo sets that flag.
            if ((SaveGame.getCreateState() == CreateState.Create) || (SaveGame.getCreateState() == CreateState.Edit && !Picker.instance.getSave().history_updated))
            {
                UpdateShapePodobienstwo();
                UpdatePaintPodobienstwo();
            }
        }

        if (sending)
        {
            ProgressBar.renderer.material.SetTextureOffset("_MainTex", new Vector2(1 - Progress, 0));
        }

        // Eases the shown zoom by 10% of the remaining gap per frame until it all but equals
        // photo_scale.
        if (Mathf.Abs(photo_scale_set - photo_scale) > 1.1754944e-38f)
        {
            photo_scale_set = Mathf.Lerp(photo_scale_set, photo_scale, 0.1f);
            PhotoFrame.transform.localScale = Vector3.one * Mathf.SmoothStep(1.0f, 2.0f, photo_scale_set);
        }
    }

    public int getStartsNo() {
        int cnt = 0;
        for (int l = 0; l < GwiazdkiKsztaltu.Length; l++)
        {
            if (GwiazdkiKsztaltu[l].active)
                cnt++;
        }
        for (int l = 0; l < GwiazdkiZnaczkow.Length; l++)
        {
            if (GwiazdkiZnaczkow[l].active)
                cnt++;
        }
        return cnt;
    }

    /// <summary>
    /// Lights one shape star per threshold reached (50, 60, 70, 80, 90), so 75 lights three; while
    /// sending, the shown stars stay frozen.
    /// </summary>
    private void UpdateShapeGwiazdki(int podobienstwo)
    {
        if (sending)
        {
            return;
        }
        GwiazdkiKsztaltu[0].SetActiveRecursively(false);
        GwiazdkiKsztaltu[1].SetActiveRecursively(false);
        GwiazdkiKsztaltu[2].SetActiveRecursively(false);
        GwiazdkiKsztaltu[3].SetActiveRecursively(false);
        GwiazdkiKsztaltu[4].SetActiveRecursively(false);

        if (podobienstwo >= 50)
        {
            GwiazdkiKsztaltu[0].SetActiveRecursively(true);
        }
        if (podobienstwo >= 60)
        {
            GwiazdkiKsztaltu[1].SetActiveRecursively(true);
        }
        if (podobienstwo >= 70)
        {
            GwiazdkiKsztaltu[2].SetActiveRecursively(true);
        }
        if (podobienstwo >= 80)
        {
            GwiazdkiKsztaltu[3].SetActiveRecursively(true);
        }
        if (podobienstwo >= 90)
        {
            GwiazdkiKsztaltu[4].SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Paint thresholds are 35, 50, 65, 80 and 90, so 64 lights two stars.
    /// </summary>
    private void UpdatePaintGwiazdki(int podobienstwo)
    {
        if (sending)
        {
            return;
        }
        GwiazdkiZnaczkow[0].SetActiveRecursively(false);
        GwiazdkiZnaczkow[1].SetActiveRecursively(false);
        GwiazdkiZnaczkow[2].SetActiveRecursively(false);
        GwiazdkiZnaczkow[3].SetActiveRecursively(false);
        GwiazdkiZnaczkow[4].SetActiveRecursively(false);

        if (podobienstwo >= 35)
        {
            GwiazdkiZnaczkow[0].SetActiveRecursively(true);
        }
        if (podobienstwo >= 50)
        {
            GwiazdkiZnaczkow[1].SetActiveRecursively(true);
        }
        if (podobienstwo >= 65)
        {
            GwiazdkiZnaczkow[2].SetActiveRecursively(true);
        }
        if (podobienstwo >= 80)
        {
            GwiazdkiZnaczkow[3].SetActiveRecursively(true);
        }
        if (podobienstwo >= 90)
        {
            GwiazdkiZnaczkow[4].SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Sums the absolute x-scale differences between the order's and Picker's control points,
    /// divides by 8, adds half the height difference, clamps to 0..1 and inverts. Example:
    /// differences totalling 0.8 give 0.1 and a height gap of 0.2 adds 0.1, so res is 0.2 and the
    /// score is 80.
    /// </summary>
    private int UpdateShapePodobienstwo()
    {
        if (ordered == null) {
			return 0;
		}
        float res = 0;
        float height_res = Mathf.Abs(ordered.height - Picker.instance.height_control) * 0.5f;//konwersja

        for (int i = 0; i != ordered.Skale.Length; ++i)
        {
            res += Mathf.Abs(ordered.Skale[i].x - Picker.instance.PunktyKontrolne[i].localScale.x);
        }
		res /= 8.0f;
		res = Mathf.Clamp01(res + height_res);

		// The cast truncates, so res 0.195 gives 80, not 81.
		int podobienstwo = (int)(100.0f - res * 100.0f);

        //zerowe podobienstwo kiedy jest inny ornament
        DzbanekSave sobj  = Picker.instance.getSave();
        // Outside the Gniecenie tool, a different ornament_id forces the score to 0.
        if (Picker.instance.tool_mode != ToolMode.Gniecenie) { 
            if (sobj.ornament_id != ordered.ornament_id)
            {
                podobienstwo = 0;
            }
        }

        full_podobienstwo += podobienstwo;
        UpdateShapeGwiazdki(podobienstwo);

        return podobienstwo;
    }

    

    /// <summary>
    /// Compares 32 slots: each matching material id adds 1/32, with -1 mapped to 200 first. A
    /// second pass subtracts from 1 the average colour distance between the picker's sampled
    /// colours and the order's saved ones.
    /// </summary>
    private void UpdatePaintPodobienstwo()
    {
        if (ordered == null) {
			return;
		}

        float result = 0;
        float second_pass = 0;

        DzbanekSave sobj = Picker.instance.getSave();

        Color[] colors = new Color[32];
        for (int i = 0; i != 32; ++i)
        {
            // Samples column 0 at every second row, rows 0 to 62.
            colors[i] = Picker.instance.TeksturaKolorow.GetPixel(0, i * 2);
        }

        for (int i = 0; i != 32; ++i)
        {
            int paint1 = sobj.save_wzorkow[i].material_id;
            int paint2 = ordered.save_wzorkow[i].material_id;
            if (paint1 == -1) { paint1 = 200; }
            if (paint2 == -1) { paint2 = 200; }
            
            if (paint1 == paint2)
            {
                result += 0.03125f;
            }
            
            
            second_pass += Vector4.Distance(colors[i], ordered.save_farby[i]);
        }
        second_pass = 1f - second_pass / 32.0f;

        // Both scores are rescaled by the order's height h as Clamp01(x - (1 - h)) / h. With h
        // 0.8, matches of 0.9 become 0.875 and a colour score of 0.5 becomes 0.375; weighted
        // 0.69/0.31 this is about 0.72, which lights three paint stars.
        result = Mathf.Clamp01(result - (1f - ordered.height))/ordered.height;
        second_pass = Mathf.Clamp01(second_pass - (1f - ordered.height)) / ordered.height;

        result = result * 0.69f + second_pass * 0.31f;
        UpdatePaintGwiazdki(Mathf.CeilToInt(result * 100));

        // Adds the unrounded percentage, not the ceiling used for the stars.
        full_podobienstwo += result * 100;

        sobj.history_updated = true;
    }

    /// <summary>
    /// For a photo mail, shows its picture from Resources under _emails/ and loads the ordered item
    /// from mail_save after em.SaveIt; if that load returns null, scoring returns early.
    /// </summary>
    public void UpdatePhoto()
    {
        QuestPicture.SetActive(false);
        Photo.renderer.material.SetTexture("_MainTex", org_photo_texture);
        Email em = getCurrentOrder();
        if (em.isPhoto)
        {
            em.SaveIt();
            Photo.renderer.material.SetTexture("_MainTex", (Texture2D)Resources.Load("_emails/" + em.PictureName));

            //aktualizacja podobienstwa
            ordered = (DzbanekSave)SaveGame.GetObject("mail_save", typeof(DzbanekSave));
            if (ordered == null)
            {
                print("mailowy dzbanek sie nie wczytal");
            }
            UpdateShapePodobienstwo();
            UpdatePaintPodobienstwo();
        }
    }


    private Email getCurrentOrder() {
		// Clamps MaxMail to the mailbox range on every lookup.
		SaveGame.MaxMail = Mathf.Clamp(SaveGame.MaxMail, 0, Inventory.instance.mailbox.getMailsNo() - 1);//sprawdza dalej czy maxmail jest >= niz powinien cały czas
		
		return Inventory.instance.mailbox.getCurrentMail();
	}

    /// <summary>
    /// Activates for a photo mail not replied with 1; a mismatch between MaxMail and ReadedMail
    /// deactivates; otherwise activated keeps its value.
    /// </summary>
    public void ActivateOrder()
    {//otwiera sie jeżeli jest photo i nie jest odpisane
        if (getCurrentOrder().isPhoto && SaveGame.isMailReplied != 1) {
            activated = true;
        }
        if (SaveGame.MaxMail != SaveGame.ReadedMail)
            activated = false;
    }

    /// <summary>
    /// Passes the ordered height to Picker only at a shape score of 90 or more, which lights all
    /// five shape stars.
    /// </summary>
    public void HeightFix()
    {
        if (ordered == null)
        {
            return;
        }
        if (UpdateShapePodobienstwo() >= 90)
        {
            Picker.instance.HeightFix(ordered.height);
        }
    }

    public void DeactivateOrder()
    {
        activated = false;
    }

    /// <summary>
    /// Also reopens after isMailReplied -1, the result OrderSent records for 140 or less, but only
    /// for a reply mail.
    /// </summary>
    public void ActivateSendOrder()
    {
        if (getCurrentOrder().isPhoto)
        {
            if (SaveGame.isMailReplied == 0 || (SaveGame.isMailReplied == -1 && getCurrentOrder().isReply))
            {//jezeli check to wyslany lub jest mailem odpowiedzią to zaakceptuj
                activated = true;
            }
        }
        if (SaveGame.MaxMail != SaveGame.ReadedMail)
            activated = false;
    }

    /// <summary>
    /// Same rule as ActivateSendOrder, reported without changing activated.
    /// </summary>
    public bool shouldBeActive() {
        bool act = false;
        if (getCurrentOrder().isPhoto) {
            if (SaveGame.isMailReplied == 0 || (SaveGame.isMailReplied == -1 && getCurrentOrder().isReply)) {//jezeli check to wyslany lub jest mailem odpowiedzią to zaakceptuj
                act = true;
            }
        }
        if (SaveGame.MaxMail != SaveGame.ReadedMail)
            act = false;
        return act;
    }

    public void UpdatePodobienswo()
    {
        UpdateShapePodobienstwo();
        UpdatePaintPodobienstwo();
    }

    /// <summary>
    /// Scores are summed before sending is set, because star updates stop while sending. Above 140
    /// of 200 the order pays; shape 80 plus paint of about 72 gives about 152.
    /// </summary>
    public void SendOrder()
    {
        if (onSendOrder != null){
            onSendOrder();
        }
        animation.Stop();
        animation.Play("ProgressbarMail");
        ProgressBarBox.SetActiveRecursively(true);

        full_podobienstwo = 0;
        UpdateShapePodobienstwo();
        UpdatePaintPodobienstwo();
        policzone_podobienstwo = full_podobienstwo;
        SaveGame.ReplyEmail = 1;
        SaveGame.isMailReplied = 0;

        //chociaz do zadan z dzbanow
        SaveGame.SentDzbaneksNo++;
        
        if (policzone_podobienstwo > 140)
        {
            SaveGame.changeKapucha(getCurrentOrder().KasaZaZamowienie);
        }

        // The selected item is deleted whatever the score; the selector, set through
        // SetCollectionSelector, is used only while saved items remain.
        SaveGame.instance.DeleteDzbanek(Inventory.instance.getCollectionItem().saveID);
        if (SaveGame.instance.getSavedDzbaneksNo() > 0)
        {
            collection_selector.getSelection().DeleteItem();
        }
        if (SaveGame.instance.getSavedDzbaneksNo() > 0)
        {
            collection_selector.manualSelectCollectionItem(SaveGame.instance.getLastCollectionID());
            SaveGame.instance.SheduleLoadCollectionDzban(SaveGame.instance.getLastCollectionID());
            PotterWheel.instance.PodmienDzbanekKolekcja();
        }

        
        sending = true;
    }

    /// <summary>
    /// Records isMailReplied as 1 above 140, else -1, and stores viewport (0.1, 0.5) with zero zoom
    /// as the saved spot; being deactivated, the frame meanwhile slides off-screen.
    /// </summary>
    public void OrderSent()
    {
        sending = false;
        ProgressBarBox.SetActiveRecursively(false);
        if (SaveGame.instance.getSavedDzbaneksNo() == 0)
        {
            GameMenu.instance.SwithTo(GameMenu.instance.MainMenuPage, Themes.Gniecenie, true);
        }

        if (policzone_podobienstwo > 140)
        {
            SaveGame.isMailReplied = 1;
        } else
        {
            SaveGame.isMailReplied = -1;
        }

        if (onOrderSent != null) {
            onOrderSent();
        }
        DeactivateOrder();

        //wysunięcie listu
        saved_pos = transform.InverseTransformPoint( GUICamera.ViewportToWorldPoint(new Vector3(0.1f, 0.5f, 0.0f)) );
        saved_scale = 0.0f;
        target = saved_pos;
        photo_scale = saved_scale;
    }

    public void SetCollectionSelector(MenuSelector selector)
    {
        collection_selector = selector;
    }

    /// <summary>
    /// While active, a press on Slider's collider starts a drag unless a pinch is in progress, then
    /// returns before the clamping below; holding moves target by the pointer's world-space travel.
    /// </summary>
    private void movePhotoFrame()
    {
        //dragowanie
        if (activated) {

            if (Input.GetMouseButtonDown(0) && !grab_scale &&
                Slider.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out mousePoint, 100))
            {
                grab = true;
                grab_point = PhotoFrame.transform.localPosition;
                grab_point.z = 0;
                grab_mouse_point = GUICamera.ScreenToWorldPoint(Input.mousePosition);
                return;
            }
            else if (Input.GetMouseButton(0) && grab && !Input.GetMouseButtonDown(1))
            {
                Vector3 moved = GUICamera.ScreenToWorldPoint(Input.mousePosition);
                target = grab_point + (moved - grab_mouse_point);
            }
			//naprawia bug z trzymaniem napięcia
            if (Application.isEditor)
            {
                // In the editor, drag and pinch end on mouse-up; on devices they end once no
                // touches remain.
                if (Input.GetMouseButtonUp(0))
                {
                    if (grab || grab_scale)
                    {
                        grab = false;
                        grab_scale = false;
                    }
                }
            } else
            {
                if (grab || grab_scale)
                {
                    if (Input.touchCount == 0)
                    {
                        grab = false;
                        grab_scale = false;
                    }
                }
            }

            //skalowanie za pomoca dwóch palców
            if (Input.touchCount == 2 &&
                Slider.collider.Raycast(GUICamera.ScreenPointToRay(Input.mousePosition), out mousePoint, 100))
            {
                // Touches become screen fractions, so the zoom does not depend on resolution; each
                // frame the change in finger distance times 3.5 is added, so spreading from 0.2 to
                // 0.3 adds 0.35.
                Vector3 touch0 = Input.GetTouch(0).position;
                Vector3 touch1 = Input.GetTouch(1).position;
                touch0.x /= Screen.width;
                touch0.y /= Screen.height;
                touch1.x /= Screen.width;
                touch1.y /= Screen.height;
                // The first pinch frame records the starting distance and cancels any drag.
                if (!grab_scale)
                {
                    grab_touch_delta = Vector3.Distance(touch0, touch1);
                    grab_scale = true;
                    grab = false;

                }

                float touch_delta = Vector3.Distance(touch0, touch1);
                photo_scale += (touch_delta - grab_touch_delta) * 3.5f;
                photo_scale = Mathf.Clamp01(photo_scale);

                grab_touch_delta = touch_delta;

                print(touch_delta + " " + photo_scale_set + " " + photo_scale);
            }
      
        }

        // Caps the frame's top at this viewport height for the next menu state; the left bound
        // reaches 0.1 local units past the viewport edge.
        float limit = 1.0f;
        switch (GameMenu.instance.next_menu_state)
        {
            case MenuState.Collection:
                limit = 0.8f;
                break;
            case MenuState.ItemsSelector:
                limit = 0.8f;
                break;
            case MenuState.Painting:
                limit = 0.8f;
                break;
            case MenuState.Shop:
                limit = 0.7f;
                break;
            default:
                
                break;
        }

        Vector3 p1 = transform.InverseTransformPoint(GUICamera.ViewportToWorldPoint(new Vector3(0, 0, 0)));
        p1.x -= 0.1f;
        Vector3 p2 = transform.InverseTransformPoint(GUICamera.ViewportToWorldPoint(new Vector3(1, limit, 0)));

        target.x = Mathf.Clamp(target.x, p1.x, p2.x);
        target.y = Mathf.Clamp(target.y, p1.y, p2.y);

        // While sending, the frame heads to viewport (0.5, 0.3) at half zoom.
        if (sending)
        {
            Vector3 pos = transform.InverseTransformPoint(GUICamera.ViewportToWorldPoint(new Vector3(0.5f, 0.3f, 0.0f)));
            pos.z = 0;
            target = pos;

            PhotoFrame.transform.localPosition = Vector3.Lerp(PhotoFrame.transform.localPosition, target, 0.07f);
            photo_scale = 0.5f;
        }

        if (activated)
        {
            // A grabbed frame closes 80% of the gap per frame so it tracks the finger; otherwise
            // it closes 7%.
            if (grab)
            {
                PhotoFrame.transform.localPosition = Vector3.Lerp(PhotoFrame.transform.localPosition, target, 0.8f);
            } else
            {
                PhotoFrame.transform.localPosition = Vector3.Lerp(PhotoFrame.transform.localPosition, target, 0.07f);
            }
        } else
        {
            // An inactive frame ignores target and slides left of the screen.
            Vector3 pos = transform.InverseTransformPoint(GUICamera.ViewportToWorldPoint(new Vector3(-0.5f, 0.5f, 0.0f)));
            pos.z = 0;
            PhotoFrame.transform.localPosition = Vector3.Lerp(PhotoFrame.transform.localPosition, pos, 0.07f);
        }
    }

    /// <summary>
    /// Stores the current spot and zoom, then centres the frame at full zoom; MoveToSaved undoes
    /// this.
    /// </summary>
    public void MoveToCenter() {
        saved_pos = PhotoFrame.transform.localPosition;
        saved_scale = photo_scale;

        Vector3 pos = transform.InverseTransformPoint(GUICamera.ViewportToWorldPoint(new Vector3(0.25f, 0.4f, 0.0f)));
        pos.z = 0;
        target = pos;
        photo_scale = 1.0f;
        GameMenu.instance.CameraControl.Wylot();
    }

    /// <summary>
    /// Before MoveToCenter or OrderSent has run, both saved values are zero.
    /// </summary>
    public void MoveToSaved() {
        target = saved_pos;
        photo_scale = saved_scale;
        GameMenu.instance.CameraControl.Wlot();
    }

    public bool isGrabbed() {
        return grab;
    }
}
