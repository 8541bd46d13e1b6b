/*
 * Keeps the brush selector page's undo button in step with the current paint mode, and sends the
 * Escape key back to the create menu. On every fifth frame it reads the picker's save. It shows
 * the undo button only when the history list for the active mode has entries.
 */
using UnityEngine;

public class BrushSelectorPage : MonoBehaviour {
    public GameObject UndoButton;
    int nth = 0;
    public MenuSelector CategorySelector;
    public MenuSelector BrushSelector;
    // Use this for initialization
    void Start(){
    }
	void Update () {
        // Escape is handled only while this page is the active menu, and the early return skips
        // the undo refresh on that frame.
        if (GameMenu.instance.AktywneMenu.name == "GUI-BrushSelector-iPhone"  && (Input.GetKeyUp(KeyCode.Escape)))
        {
            GameMenu.instance.HandleButton(Buttons.Create);
            return;
        }
	    // nth cycles 1, 2, 3, 4, 0, so the history check below runs on one Update call out of
	    // five.
	    nth++;
        if (nth == 5)
            nth = 0;
        if (nth == 0)
        {
            var save = Picker.instance.getSave();

            if (Picker.instance.malowanie_mode == MalowanieMode.Wzorki)
            {
                if (save.historia_wzorkow.Count > 0)
                    UndoButton.SetActiveRecursively(true);
                else
                    UndoButton.BroadcastMessage("TurnOff", SendMessageOptions.DontRequireReceiver);
            }
            if (Picker.instance.malowanie_mode == MalowanieMode.Farby)
            {
                if (save.historia_farby.Count > 0)
                    UndoButton.SetActiveRecursively(true);
                else
                    UndoButton.BroadcastMessage("TurnOff", SendMessageOptions.DontRequireReceiver);
            }
            // In Material and Uszy modes the button is hidden whatever the history holds.
            if (Picker.instance.malowanie_mode == MalowanieMode.Material ||
                Picker.instance.malowanie_mode == MalowanieMode.Uszy)
            {
                UndoButton.BroadcastMessage("TurnOff", SendMessageOptions.DontRequireReceiver);
            }
        }
	}
}
