/*
 * Crossfades the scene between themes, each holding texture names, light colours, ambient colour,
 * fade times, a fade colour and a music volume. SwithTheme picks a target and starts a fade-out
 * toward the target's fade colour while the music fades down. When the fade time has passed,
 * Update swaps the textures and music, optionally runs PodmienDzbanek, and schedules _FadeIn,
 * which blends the lights and volume to the new theme. Start picks the first theme from SaveGame's
 * create state and a PlayerPrefs flag, then fades in from black.
 */
using UnityEngine;

public class ThemeControl : MonoBehaviour 
{
	[System.Serializable]
	public class Theme
	{
		public string BackgroundTextureName;
		public string WheelTextureName;
		public Color  Color1;
		public Color  Color2;
		public Color  Ambient;
		public float   FadeOutTime;
		public float   FadeInTime;
		public Color FadeColor;
		public float SoundVolume;		
	}	
	
	public Material WheelMaterial;
	public GameObject Background;
	public Light 	Light1;
	public Light 	Light2;

	public Theme GniecenieTheme;
	public Theme WypalanieTheme;
	public Theme MalowanieTheme;	
	public Theme	KolekcjaTheme;	
	public Theme AukcjaTheme;
	public Theme PhotoTheme;
	
	Color photo_color;
	
	public AudioClip AudioForrest;
	public AudioClip AudioWypalanie;
	public AudioClip AudioAukcja;
	Color fade_color;
	

	float 	FadeTime;
	float 	operation_start_time;

	public Theme current_theme;
	public Theme target_theme;
	
	public Themes current_theme_type;
	public Themes target_theme_type;
	
	bool fade_out;
	bool fade_in;
	
	public static ThemeControl instance;
	
	Color light_1;
	Color light_2;
	Color light_ambient;
	
	bool podmien_dzbanek;
	
	// Use this for initialization
	void Awake () 
	{
		// A second instance only logs an error; the newer one still replaces the static reference.
		if (instance != null)
		{
			Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
		}
		instance = this;	
		podmien_dzbanek = false;
    }
	
	// Use this for initialization
	void Start () 
	{
		fade_out = false;
		fade_in = false;
		
		if (SaveGame.getCreateState() == CreateState.Edit)
		{
			current_theme = MalowanieTheme;
		}
		else 
		{
			current_theme = GniecenieTheme;
		}
		
		// gdy wchodze do kolekcji
		if (PlayerPrefs.GetInt("Start In Collection" ,0 ) ==1)
		{
			current_theme = KolekcjaTheme;
		}
				
		fade_in = true;
		operation_start_time = Time.time;
		
		
		light_1 = Color.black;
		light_2 = Color.black;
		light_ambient = Color.black;
		FadeTime = 1.0f;
		
		target_theme = current_theme;
		
		// Textures are loaded from Resources under _themes/ using the theme's texture names.
		Background.renderer.material.SetTexture("_MainTex",(Texture2D)Resources.Load("_themes/"+current_theme.BackgroundTextureName));		
		
		WheelMaterial.SetTexture("_MainTex",(Texture2D)Resources.Load("_themes/"+current_theme.WheelTextureName));		
		
		// Music starts silent, and the fade-in raises it toward the theme's SoundVolume.
		audio.volume = 0.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (fade_in)
		{
			// Color.Lerp clamps f, so the lights hold the theme colours until the volume has also
			// arrived and the fade-in ends.
			float f = (Time.time - operation_start_time)/FadeTime;
			Light1.color = Color.Lerp(light_1, target_theme.Color1, f);
			Light2.color = Color.Lerp(light_2, target_theme.Color2, f);
			RenderSettings.ambientLight = Color.Lerp(light_ambient, target_theme.Ambient,f);
			// The volume closes 8% of the remaining gap each frame rather than by time. Going from
			// 0 to 1, it reaches 0.08 after one frame and about 0.57 after ten.
			audio.volume = Mathf.Lerp(audio.volume, current_theme.SoundVolume, 0.08f);
			if (f >= 1 && Mathf.Abs(audio.volume - current_theme.SoundVolume) < 0.01f)
			{
				fade_in = false;
			}
		}
		
		if (fade_out)
		{
			float f = (Time.time - operation_start_time)/FadeTime;
			
			if (f > 0.98f)
			{
				f = 1.0f;
			}
			
			Light1.color = Color.Lerp(light_1, fade_color, f);
			Light2.color = Color.Lerp(light_2, fade_color, f);
			RenderSettings.ambientLight = Color.Lerp(light_ambient, fade_color,f);
			// The volume decays toward zero by the same 8% per frame.
			audio.volume = Mathf.Lerp(audio.volume, 0, 0.08f);
			if ((Time.time - operation_start_time)>= FadeTime)
			{
				// Fade-in starts 0.1 s later; the swap below runs once.
				fade_out = false;
				Invoke("_FadeIn", 0.1f);
				// The forest background turns the burn controller's NormalFX hierarchy on; any
				// other background turns it off.
				if (target_theme.BackgroundTextureName == "bkg_forest")
				{
					GameMenu.instance.burnController.NormalFX.SetActiveRecursively(true);
				}
				else
				{
					GameMenu.instance.burnController.NormalFX.SetActiveRecursively(false);
				}
				Background.renderer.material.SetTexture("_MainTex",(Texture2D)Resources.Load("_themes/"+target_theme.BackgroundTextureName));		
				WheelMaterial.SetTexture("_MainTex",(Texture2D)Resources.Load("_themes/"+target_theme.WheelTextureName));			
				
				
				// The faded-out colours become the starting point of the fade-in. The fade-in's
				// length is the new theme's FadeOutTime.
				light_1 = Light1.color;
				light_2 = Light2.color;
				light_ambient = RenderSettings.ambientLight;
				FadeTime = target_theme.FadeOutTime;
				current_theme = target_theme;
				if (podmien_dzbanek)
				{
					PodmienDzbanek();
					podmien_dzbanek = false;
				}
				// At this point current_theme_type still holds the theme being left, so
				// Wypal(true) runs when leaving Wypalanie.
				if (current_theme_type == Themes.Wypalanie)
				{
					Picker.instance.Wypal(true);
				}
				// Only Wypalanie, Gniecenie, Malowanie and Aukcja set a clip. Other targets replay
				// the clip already loaded.
				if (target_theme_type == Themes.Wypalanie)
				{
					audio.clip = AudioWypalanie;
				}
				if (target_theme_type == Themes.Gniecenie|| target_theme_type == Themes.Malowanie )
				{
					audio.clip = AudioForrest;
				}
				if (target_theme_type == Themes.Aukcja)
				{
					audio.clip = AudioAukcja;
				}
				audio.Play();
				current_theme_type = target_theme_type;
			}
		}
	}
	
	void _FadeIn()
	{
		fade_out = false;
		fade_in = true;
		operation_start_time = Time.time;
	}
	
	public void SwithTheme(Themes next_theme, bool podmien)
	{
		// A request for the type that is already current is ignored.
		if (next_theme == current_theme_type)
		{
			return;
		}
		
		fade_out = true;
		podmien_dzbanek = podmien;
		
		target_theme_type = next_theme;
		
		if (next_theme == Themes.Wypalanie)
		{
			target_theme = WypalanieTheme;
		}
		if (next_theme == Themes.Gniecenie)
		{
			// Gniecenie uses MalowanieTheme when SaveGame is in Edit state, the same choice Start
			// makes.
			if (SaveGame.getCreateState() == CreateState.Edit)
			{
				target_theme = MalowanieTheme;
			}
			else 
			{
				target_theme = GniecenieTheme;
			}
		}
		if (next_theme == Themes.Malowanie)
		{
			target_theme = MalowanieTheme;
		}
		if (next_theme == Themes.Kolekcja)
		{
			target_theme = KolekcjaTheme;
		}
		if (next_theme == Themes.Aukcja)
		{
			target_theme = AukcjaTheme;
		}
		if (next_theme == Themes.Photo)
		{
			target_theme = PhotoTheme;
		}
		
		// When the current theme's fade time is zero, the theme switches at once. Lights,
		// textures and music are left as they are.
		if (current_theme.FadeInTime ==0)
		{

			fade_out = false;
			current_theme = target_theme;
			current_theme_type = target_theme_type;
			
			return;
		}
		
		// Clearing fade_in stops any fade-in in progress. The current light colours become the
		// fade-out's starting point.
		fade_in = false;
		operation_start_time = Time.time;
		light_1 = Light1.color;
		light_2 = Light2.color;
		light_ambient = RenderSettings.ambientLight;
		// The fade-out's length comes from the FadeInTime of the theme being left.
		FadeTime = current_theme.FadeInTime;
		fade_color = target_theme.FadeColor;
	}
	
	public void SetBackgroundVolume(float vol)
	{
		audio.volume = vol;
	}
	
	public void PodmienDzbanek()
	{
		// A scheduled collection index other than -1 loads from the collection; otherwise Picker
		// loads TempDzban.
		if(SaveGame.instance.getSheduledDzban() != -1)
		{
				SaveGame.instance.LoadCollectionDzban();
		}
		else
		{
			Picker.instance.Load("TempDzban");
		}
	}
	
	/// <summary>
	/// Sets both theme types without any fade, so a later SwithTheme to the same type is ignored.
	/// </summary>
	public void ManualInit(Themes theme)
	{
		target_theme_type=theme;
		current_theme_type = theme; 
	}
	
	void OnApplicationPause( bool pause )
	{
		// Playback restarts on both pause and resume.
		audio.Play();
	}
}
