/*
 * Steps a three-stage tutorial driven by Picker's state, showing one of three tutorial objects per
 * stage and hiding all of them once done. Progress is kept in both tutorial_state and
 * SaveGame.TutorialState, raised together so they stay in step; Start loads the saved stage, and
 * Update does nothing while the tool mode is Demo or None.
 */
using UnityEngine;

public class Tutorial:MonoBehaviour 
{
	public static Tutorial instance;
	public GameObject Tutorial1;
	public GameObject Tutorial2;
	public GameObject Tutorial3;
	public GameObject ReadyButton;
	public float T1_Factor=0.7f;
	public float T2_Factor=0.25f;
	public float T3_Factor=1.5f;
	[HideInInspector]
	public int tutorial_state;
		
	void Awake()
	{
		instance=this;
	
	}
	
	void Start()
	{
		Tutorial1.SetActiveRecursively(false);
		Tutorial2.SetActiveRecursively(false);
		Tutorial3.SetActiveRecursively(false);
		tutorial_state=SaveGame.TutorialState;
	}
	
	void Update()
	{
		// The tutorial waits while in demo mode or with no tool.
		if(Picker.instance.tool_mode==ToolMode.Demo||Picker.instance.tool_mode==ToolMode.None)
			return;
		if(tutorial_state==0)
		{
			Tutorial1.SetActiveRecursively(true);	
			Tutorial2.SetActiveRecursively(false);	
			Tutorial3.SetActiveRecursively(false);
			// Stage 0 has no return after advancing, so stage 1 is shown and tested in the same
			// frame.
			if(Picker.instance.height_control>T1_Factor)
			{
				SaveGame.TutorialState++;
				tutorial_state++;
			}
		}
		
		if(tutorial_state==1)
		{
			Tutorial1.SetActiveRecursively(false);	
			Tutorial2.SetActiveRecursively(true);
			Tutorial3.SetActiveRecursively(false);
			
			for(int i=0;i!=Picker.instance.PunktyKontrolne.Length;i++)
			{
				// Any one control point shrunk below T2_Factor on x is enough; stage 2 likewise
				// needs any one above T3_Factor, then tells GameMenu the tutorial is done.
				if(Picker.instance.PunktyKontrolne[i].localScale.x<T2_Factor)
				{
					SaveGame.TutorialState++;
					tutorial_state++;
					return;
				}
			}
		}
		
		if(tutorial_state==2)
		{
			Tutorial1.SetActiveRecursively(false);	
			Tutorial2.SetActiveRecursively(false);	
			Tutorial3.SetActiveRecursively(true);
			
			for(int i=0;i!=Picker.instance.PunktyKontrolne.Length;i++)
			{
				if(Picker.instance.PunktyKontrolne[i].localScale.x>T3_Factor)
				{
					SaveGame.TutorialState++;
					tutorial_state++;
					
					GameMenu.instance.HandleButton(Buttons.TutorialDone);
					return;
				}
			}
		}
		if(tutorial_state>=3)
		{
			Tutorial1.SetActiveRecursively(false);	
			Tutorial2.SetActiveRecursively(false);	
			Tutorial3.SetActiveRecursively(false);
		}
	}
}
