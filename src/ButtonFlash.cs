/*
 * Fades a highlight icon over a touch-driven GUI button to show it is being held. Touch handling
 * sets in_focus and pushed by raycasting against this object's collider through the GUI camera.
 * Update then picks a target alpha and eases the alpha of the icon material's _Color toward it,
 * scaled by the game menu's Fade. OnDisable clears the highlight at once, so it doesn't linger
 * when the button is shown again.
 */
using UnityEngine;

public class ButtonFlash : MonoBehaviour
{
    Color org_color;
    Color color;
    float alpha = 0f;
    float target_alpha = 0f;

    bool in_focus = false;
    bool pushed = false;
    bool mouse_over = false;
    public GameObject FlashIcon;
    public bool MuteClick;
	
    bool has_collider = false;
    RaycastHit hit = new RaycastHit();
    // Use this for initialization
    void Awake()
    {
        if (FlashIcon)
        {
            // The original tint is kept so restoreColor can return to it after setColor changes
            // the highlight colour.
            org_color = FlashIcon.renderer.material.GetColor("_Color");
            color = org_color;
        }

        if (collider != null)
            has_collider = true;
    }

	
    /// <summary>
    /// Only the stored colour changes here; the material receives it the next time Update writes
    /// the alpha.
    /// </summary>
    void setColor(Color c)
    {
        color = c;
    }
    void restoreColor()
    {
        color = org_color;
    }
    void OnDisable()
    {
        if (FlashIcon)
        {
            target_alpha = 0f;
            alpha = 0f;
            Color c = color;
            c.a = 0f;
            FlashIcon.renderer.material.SetColor("_Color", c);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (has_collider)
        {
            for (int i = 0; i != Input3.touches.Count; i++)
            {

                if (Input3.touches[i].phase == TouchPhase.Began)
                {
                    if (collider.Raycast(Commons.instance.GUICamera.ScreenPointToRay(Input3.touches[i].position), out hit, Mathf.Infinity))
                    {
                        in_focus = true;
                        pushed = true;
                    }
                }
                if (Input3.touches[i].phase == TouchPhase.Ended || Input3.touches[i].phase == TouchPhase.Canceled)
                {
                    if (in_focus)
                    {
                        in_focus = false;
                        pushed = false;

                    }

                }

                if (in_focus)
                {
                    // A held finger that leaves the collider drops pushed, and coming back sets it
                    // again; only Stationary touches are re-tested.
                    if (Input3.touches[i].phase == TouchPhase.Stationary)
                    {
                        if (collider.Raycast(Commons.instance.GUICamera.ScreenPointToRay(Input3.touches[i].position), out hit, Mathf.Infinity))
                            pushed = true;
                        else
                            pushed = false;
                    }
                }
            }
        }
        if (pushed)
        {
            // With no touches left, pushed is cleared, but target_alpha is still 0.4 for this
            // frame, so the fade-out starts on the next one.
            if (Input3.touches.Count == 0)
            {

                pushed = false;
            }
            target_alpha = 0.4f;
        }
        else
            if (mouse_over)
            target_alpha = 0.2f;
        else
            target_alpha = 0f;


        if (FlashIcon)
        {
            float menu_alpha = 1;
            if (GameMenu.instance)
                menu_alpha = GameMenu.instance.Fade;

            // Example: from alpha 0 toward 0.4 at 60 fps, Lerp moves 10/60 of the gap, giving
            // about 0.067 in the first frame. The material is written only while the gap exceeds
            // 0.01.
            if (Mathf.Abs(alpha - target_alpha * menu_alpha) > 0.01f)
            {
                alpha = Mathf.Lerp(alpha, target_alpha, 10 * Time.deltaTime);
                Color c = color;
                c.a = alpha * menu_alpha;
                FlashIcon.renderer.material.SetColor("_Color", c);
            }
        }

    }

    void LateUpdate()
    {
        // mouse_over is reset after every Update, so the 0.2 hover level holds only while
        // something sets it again each frame before Update.
        mouse_over = false;
    }
}
