/*
 * Shows one mail at a time from the inventory mailbox, with paging, a scrollable body and an
 * optional reply box. current indexes the mail from 0 to SaveGame.MaxMail. OpenNormal jumps to the
 * newest mail, and NextMail and PrevMail step with clamping. Each of them calls UpdateMailView,
 * which refills every text, slider and picture. UpdateMailView also marks mail as read and
 * schedules FirstMailHelper one second later to set SaveGame flags.
 */
using UnityEngine;

public class EmailPage : MonoBehaviour {

    public GameObject Picture;
    public TextMesh From;
    public TextMesh Topic;
    public TextJustify BodyWithPicture;
    public TextJustify BodyNoPicture;
    public TextJustify Reply;
    public TextMesh MessageNumber;
    public GameObject NextButton;
    public GameObject PrevButton;
    public GameObject ExitButton;
    public UniversalSlider BodySlider;
    public UniversalSlider ReplySlider;

    public GameObject MailRoot;
    
    public GameObject ReplyBox;

	
	int current = 0;
	private int max_mail;

    bool normal_mode = true;

    void Start () {
        
        max_mail = SaveGame.MaxMail;
        // Indices are 0-based and the counter shows MaxMail+1 mails, so current equal to MaxMail
        // is the newest mail.
        current = max_mail;
        normal_mode = true;
    }

    void OpenNormal()
    {
        normal_mode = true;
        ExitButton.SetActiveRecursively(true);
        NextButton.SetActiveRecursively(false);
        PrevButton.SetActiveRecursively(false);
        Reply.gameObject.SetActiveRecursively(false);
        current = SaveGame.MaxMail;
        UpdateMailView();
    }

	void UpdateMailView(){
        Invoke("FirstMailHelper",1);
        SaveGame.ReadedMail = SaveGame.MaxMail;
		BodySlider.Rewind();   
		ReplySlider.Rewind();
		Email mail = Inventory.instance.mailbox.getMail(current);
        // The UnlockQuests preference is written only for a quest-unlocking mail that was answered
        // positively, with isMailReplied at 1.
        if (mail.UnlockQuests && SaveGame.isMailReplied == 1)
        {
            PlayerPrefs.SetInt("UnlockQuests", 1);
        }
		From.text = mail.getFrom();
		Topic.text = mail.getTopic();
        string body = mail.getTresc();
        
	    if(mail.isPhoto)
	    {
            BodyWithPicture.gameObject.SetActive(true);
            BodyNoPicture.gameObject.SetActive(false);
            BodyWithPicture.AsiaMode = TextManager.isAsian();
            BodyWithPicture.text = body;
            // The scroll range is text height minus the visible bounds plus a 1.2 margin; for
            // example, height 10 and bounds 6 give 5.2.
            BodySlider.SetMaxLen(BodyWithPicture.height - BodyWithPicture.bounds_height + 1.2f);
	    }else{
            BodyWithPicture.gameObject.SetActive(false);
            BodyNoPicture.gameObject.SetActive(true);
            BodyNoPicture.AsiaMode = TextManager.isAsian();
            // The leading newline pushes the text down one line in the layout without a picture.
            BodyNoPicture.text = "\n" + body;
            BodySlider.SetMaxLen(BodyNoPicture.height - BodyNoPicture.bounds_height + 1.2f);
	    }


	    // Older mails, with current below MaxMail, always take this branch and show the positive
	    // reply. The newest mail uses isMailReplied: 1 gives the positive reply and -1 the
	    // negative one.
	    if((SaveGame.isMailReplied == 1 || current < SaveGame.MaxMail) && mail.isReply)
	    {
	        ReplyBox.SetActiveRecursively(true);
	        body = mail.getOdpowiedz();
	        Reply.AsiaMode = TextManager.isAsian();
	        // Trailing blank lines leave room at the end of the scroll.
	        Reply.text = body + "\n\n\n";
            ReplySlider.SetMaxLen(Reply.height - Reply.bounds_height + .4f);
	    }
	    else if ((SaveGame.isMailReplied == -1 || current < SaveGame.MaxMail) && mail.isReply)
	    {
	        ReplyBox.SetActiveRecursively(true);
	        body = mail.getOdpowiedzNegatywna();
	        Reply.AsiaMode = TextManager.isAsian();
	        Reply.text = body + "\n\n\n";
            ReplySlider.SetMaxLen(Reply.height - Reply.bounds_height + .4f);
	    }
	    else
            ReplyBox.SetActiveRecursively(false);    


		Picture.renderer.sharedMaterial.SetTexture("_MainTex", (Texture2D)Resources.Load("_emails/" + mail.PictureName));
        max_mail = SaveGame.MaxMail;

        var pageText = MessageNumber.GetComponent<TextSettings>();
        if (pageText)
        {                            
            // The counter is 1-based: current 0 with MaxMail 4 shows the label followed by 1/5.
            MessageNumber.text = string.Format(pageText.org_text + " {0}/{1}", current + 1, max_mail + 1);
        }
        NextButton.SetActiveRecursively(true);
        PrevButton.SetActiveRecursively(true);

        // The arrows are hidden at the ends: no Prev on the first mail and no Next on the newest.
        if (current == 0)
            PrevButton.SetActiveRecursively(false);
        if (current == max_mail)
            NextButton.SetActiveRecursively(false);

    }
    void LateUpdate()
    {
        // Runs after every Update and forces the mail root's z scale back to 1, keeping x and y.
        MailRoot.transform.localScale = new Vector3(MailRoot.transform.localScale.x, MailRoot.transform.localScale.y, 1);
    }
	void NextMail(){
        current++;
        // The clamp keeps current within 0..max_mail, and UpdateMailView refreshes max_mail from
        // SaveGame.
        current = Mathf.Clamp(current, 0, max_mail);
        UpdateMailView();
	}
	void PrevMail(){
        current--;
        current = Mathf.Clamp(current, 0, max_mail);
        UpdateMailView();
    }

    void FirstMailHelper()
    {
        SaveGame.FirstEmail = 1;
        SaveGame.ReplyEmail = 0;
    }
}
