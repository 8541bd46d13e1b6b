/*
 * Drives a burning step. While burning is set, Update clamps Progress, slides the progress bar
 * texture by 1-Progress and shows Progress as a rounded-up percentage. StartBurning, Ready,
 * DisableFireFX, EndBurning and onWylotEnd switch particle effects, report completion to GameMenu,
 * save through Picker, and request or show an interstitial when no banner is displayed.
 */
using UnityEngine;

public class Burn : MonoBehaviour
{
	bool burning;
	
	[HideInInspector]
	public float Progress;
	
	public TextMesh progressText;
	public TextMesh procentText;
	
	public GameObject ProgressBar;
	public GameObject ReadyObject;
	public GameObject NormalFX;
	public GameObject BurnFX;
	public GameObject BurnFingerFX;
	
	void Start()
	{
		burning=false;
	}
	
	void Update()
	{
		if (burning)
		{
			Progress= Mathf.Clamp01(Progress);
			// Progress 0 gives offset 1 and Progress 1 gives offset 0. The change goes to the
			// shared material, so every renderer using that material moves too.
			ProgressBar.renderer.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(1.0f-Progress, 0.0f));
			
			UpdateText();
		}
	}
	
	void UpdateText()
	{
		// CeilToInt rounds up, so 0.421 shows 43% and any nonzero progress shows at least 1%.
		string s= Mathf.Clamp(Mathf.CeilToInt(Progress*100),0,100).ToString();
		
		procentText.text= s+"%";
	}
	
	void StartBurning()
	{
		if (IDAdsManager.instance)
		if (!AdsMaster.adDisplayed)
		{
			IDAdsManager.instance.RequestInterstital();
		}
		
		ReadyObject.SetActiveRecursively(false);
		
		burning= true;
		
		animation.Play("Progressbar");
		
		SwitchFXEmitters(BurnFX, true);
		
		UpdateText();
	}
	
	public void StartFire(Vector3 pos)
	{
		// pos is a screen point; z=15 sets how far in front of the main camera the world point is
		// taken.
		pos.z=15;
		pos= Camera.main.ScreenToWorldPoint(pos);
		
		Picker.instance.Save();
		
		BurnFingerFX.transform.position= pos;
		EmitFXEmitters(BurnFingerFX);
	}
	
	void EmitFXEmitters(GameObject root)
	{
		if (root)
		{
			// Passing true includes emitters on inactive children.
			ParticleEmitter[] ems= root.GetComponentsInChildren<ParticleEmitter>(true);
			for (int i=0; i!=ems.Length; i++)
			{
				ems[i].Emit();
			}
		}
	}
	
	public void SwitchFXEmitters(GameObject root, bool new_mode)
	{
		if (root)
		{
			ParticleEmitter[] ems= root.GetComponentsInChildren<ParticleEmitter>(true);
			for (int i=0; i!=ems.Length; i++)
			{
				ems[i].emit= new_mode;
			}
		}
	}
	
	
	void Ready()
	{
		burning= false;
		ReadyObject.SetActiveRecursively(true);

        SaveGame.TotalDzbaneksNo++;
	}
	
	void DisableFireFX()
	{
		SwitchFXEmitters(BurnFX, false);
	}
	
	void EndBurning()
	{
		burning= false;
		GameMenu.instance.HandleBurning(Buttons.BurnDone);
		
		Picker.instance.Save();
		SwitchFXEmitters(NormalFX, true);
	}
	
	void onWylotEnd()
	{
		// The interstitial is shown only if no banner was displayed, and adDisplayed is then
		// cleared in either case.
		if (IDAdsManager.instance)
		if (!AdsMaster.adDisplayed)
		{
			IDAdsManager.instance.DisplayInterstitial();
		}
		
		AdsMaster.adDisplayed= false;
	}
}
