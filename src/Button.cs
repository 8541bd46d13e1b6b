/*
 * Turns touches on a GUI element's collider into a button press, reported to whichever menu
 * singletons exist. A touch that begins over the collider puts the button in focus. A touch that
 * ends while in focus and still over the collider sends ButtonID to GameMenu and GalleryMenu, if
 * present. Raycasts go through the GUI camera held by Commons.
 */
using UnityEngine;

public class Button : MonoBehaviour {
    public Buttons ButtonID;
    bool in_focus = false;
    bool pushed = false;
    RaycastHit hit = new RaycastHit();
    bool has_collider = false;
	
    void Start()
    {
        // Without a collider the button ignores all input, since Update checks only this flag.
        if (collider != null)
            has_collider = true;
    }
    /// <summary>
    /// Reached by name through BroadcastMessage, as in BrushSelectorPage, and deactivates the whole
    /// object with its children.
    /// </summary>
    public void TurnOff()
    {

        this.gameObject.SetActiveRecursively(false);
    }
	// Update is called once per frame
	void Update () {
        if (has_collider)
        {
            bool push = false;
            bool release = false;
            Vector3 position = Vector3.zero;

            // If several touches begin or end in one frame, position holds the last matching
            // touch's coordinates, so only that point is raycast.
            for (int i = 0; i != Input3.touches.Count; i++)
            {
                if (Input3.touches[i].phase == TouchPhase.Began)
                {
                    position = new Vector3(Input3.touches[i].position.x, Input3.touches[i].position.y, 0);
                    push = true;
                }

                if (Input3.touches[i].phase == TouchPhase.Ended)
                {
                    position = new Vector3(Input3.touches[i].position.x, Input3.touches[i].position.y, 0);
                    release = true;
                }
            }

            if (push)
                if (collider.Raycast(Commons.instance.GUICamera.ScreenPointToRay(position), out hit, Mathf.Infinity))
                    in_focus = true;
            if (release)
            {
                if (in_focus)
                {

                    if (collider.Raycast(Commons.instance.GUICamera.ScreenPointToRay(position), out hit, Mathf.Infinity))
                    {
                        if (GameMenu.instance)
                            GameMenu.instance.HandleButton(ButtonID);
                        if (GalleryMenu.instance)
                            GalleryMenu.instance.HandleButton(ButtonID);

                    }
                    // Focus is cleared on any ending touch while focused, even one released
                    // outside the collider, so sliding off before lifting cancels the press.
                    in_focus = false;

                }

            }
        }
	}
}
