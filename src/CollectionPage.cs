/*
 * Controls the collection page's buttons while an order is being sent and while the collection is
 * full. While the page is enabled it listens to OrderPreview's send events, hiding the sell, menu,
 * photo, send-order and destroy buttons during a send and restoring them afterwards. When the
 * saved item count reaches SaveGame's maximum, the create button shows the ID_COLLECTION_FULL
 * text, and the sell and destroy buttons pulse until a slot frees up. onWlotStart and onWlotEnd
 * recompute button visibility and the full state.
 */
using UnityEngine;

public class CollectionPage : MonoBehaviour
{
    public GameObject SellButton;
    public GameObject MenuButton;
    public GameObject PhotoButton;
    public GameObject SendOrderButton;
    public GameObject DestroyButton;
    public TextSettings CreateButton;

    [HideInInspector]
    public bool comunity_login = false;

    FastGUITextureC sell_button;
    FastGUITextureC destroy_button;
    bool is_collection_full = false; 
	// Use this for initialization
	void Start () {

        comunity_login = false;
		sell_button = (FastGUITextureC)SellButton.GetComponent(typeof(FastGUITextureC));
        destroy_button = (FastGUITextureC) DestroyButton.GetComponent(typeof(FastGUITextureC));
		
		if(SaveGame.instance.getSavedDzbaneksNo() >= SaveGame.instance.MaxDzbaneksNo){
		    is_collection_full = true;
		    CreateButton.setNewTextID("ID_COLLECTION_FULL");
        }else{
            is_collection_full = false;
            CreateButton.setOriginalTextID();
        }
	}
    bool enable_sharing = true;

    void OnEnable()
    {

        // Each enable adds one pair of handlers and each disable removes it, so an inactive page
        // receives no order events.
        OrderPreview.instance.onSendOrder += onSendOrder;
        OrderPreview.instance.onOrderSent += onOrderSent;
    }
    void OnDisable()
    {

        OrderPreview.instance.onSendOrder -= onSendOrder;
        OrderPreview.instance.onOrderSent -= onOrderSent;
    }
    void onSendOrder()
    {
        // The sell button's slider is reset before hiding, so it comes back in its starting
        // position.
        SellButton.BroadcastMessage("resetSliderPos",SendMessageOptions.DontRequireReceiver);
        SellButton.SetActiveRecursively(false);
        MenuButton.SetActiveRecursively(false);
        PhotoButton.SetActiveRecursively(false);
        SendOrderButton.SetActive(false);
        DestroyButton.SetActiveRecursively(false);
    }
    void onOrderSent()
    {
        SellButton.SetActiveRecursively(true);
        MenuButton.SetActiveRecursively(true);
        PhotoButton.SetActiveRecursively(true);
        // After a send, the send-order button returns only if the preview still asks for it, and
        // the destroy button only when DeleteEnabled is 1.
        if (OrderPreview.instance.shouldBeActive())
        {
            SendOrderButton.SetActive(true);
        }
        if (SaveGame.DeleteEnabled == 1)
        {
            DestroyButton.SetActiveRecursively(true);
        }
    }

	void Update () 
	{
	    if(is_collection_full)
	    {
	        // Sin(t*6)/2+0.5 swings between 0 and 1 with a period of 2π/6, about 1.05 s, giving a
	        // steady pulse.
	        sell_button.UpdateColors(Mathf.Sin(Time.time * 6) / 2 + 0.5f);
	        destroy_button.UpdateColors(Mathf.Sin(Time.time * 6) / 2 + 0.5f);
	        // This test runs after the pulse, so on the frame a slot frees up the colours end at a
	        // full 1 and the pulsing stops.
	        if(SaveGame.instance.getSavedDzbaneksNo() < SaveGame.instance.MaxDzbaneksNo)
	        {
	            sell_button.UpdateColors(1);
	            destroy_button.UpdateColors(1);
	            is_collection_full = false;
                CreateButton.setOriginalTextID();
	        }
	    }
	}
    void onWlotStart()
    {

        if (OrderPreview.instance.shouldBeActive())
        {
            SendOrderButton.SetActive(true);
        }
        else
        {
            SendOrderButton.SetActive(false);
        }
        
        
        // A full collection forces DeleteEnabled to 1 so the destroy button appears; this code
        // only ever sets it to 1.
        if(SaveGame.instance.getSavedDzbaneksNo() >= SaveGame.instance.MaxDzbaneksNo)
        {
            SaveGame.DeleteEnabled = 1;
        }

        if (SaveGame.DeleteEnabled == 1)
        {
            DestroyButton.SetActive(true);
        }
        else
        {
            DestroyButton.SetActive(false);
        }
    }

    void onWlotEnd()
    {
        GameMenu.instance.OrderPrev.ActivateSendOrder();
        if(SaveGame.instance.getSavedDzbaneksNo() >= SaveGame.instance.MaxDzbaneksNo)
        {
            is_collection_full = true;
            CreateButton.setNewTextID("ID_COLLECTION_FULL");
        }else{
            is_collection_full = false;
            CreateButton.setOriginalTextID();
        }
    }

}
