/*
 * Runs a step-by-step tutorial. The step index is cached from PlayerPrefs, and the current step's
 * Target quad pulses its alpha while flashing is on. ReportButton advances the index when one of
 * that step's buttons is pressed.
 */
using UnityEngine;

[System.Serializable]
public class SuperTutorialStep
{
	public bool flash;
	public FastGUITextureC Target;
	public Buttons MoveForwardButton;
	public Buttons MoveForwardButtonAlt;
}

public class SuperTutorial : MonoBehaviour 
{
	public static SuperTutorial	instance;
	
	public SuperTutorialStep[] TutorialSteps;
	public int local_step = - 1;
	bool flashing = true;
	
	public int TutorialStep
	{
		get
		{
			if (local_step == -1)
				local_step = PlayerPrefs.GetInt("SuperTutorialStep",0);
			
			// An out-of-range step, such as the 100 set in Awake, destroys the component. The
			// index is then clamped to the last step so that reads in this frame stay valid.
			if (local_step < 0 || local_step >=TutorialSteps.Length )
			{
				Destroy(this);
				local_step = TutorialSteps.Length-1;
			}
			return local_step;
		}
		set
		{
			PlayerPrefs.SetInt("SuperTutorialStep",value); local_step = value;
		}
	}
	
	// Use this for initialization
	void Awake () 
	{
		instance = this;
		if (SaveGame.TotalDzbaneksNo >= 4)
		{
			TutorialStep = 100;
		}
	}
	
	void Start () 
	{
	
	}

	void Update () 
	{
		SuperTutorialStep s = TutorialSteps[TutorialStep];
		if (s.flash && s.Target != null  && flashing)
		{
			// A sine at 6 rad/s, mapped into 0..1, gives one pulse about every 1.05 s.
			s.Target.UpdateColors(Mathf.Sin(Time.time*6)/2+0.5f);
		}
	}
	
	public void ReportButton(Buttons pressed_button)
	{
		if (pressed_button == TutorialSteps[TutorialStep].MoveForwardButton	|| pressed_button == TutorialSteps[TutorialStep].MoveForwardButtonAlt	)
		{
			if(TutorialSteps[TutorialStep].Target != null)
			{
				TutorialSteps[TutorialStep].Target.UpdateColors(1);
			}
			// The alternate button skips one extra step.
			if (pressed_button == TutorialSteps[TutorialStep].MoveForwardButtonAlt)
			{
				TutorialStep++;
			}
			TutorialStep++;
		}
	}	
	
	public void ToggleFlashing(bool new_mode)
	{
		flashing = new_mode;
	}
}
