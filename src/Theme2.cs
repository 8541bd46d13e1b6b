using UnityEngine;

/// <summary>
/// Gallery background: each nextTheme shows the next texture from Resources/_themes, round and
/// round.
/// </summary>
public class Theme2 : MonoBehaviour 
{
	public static Theme2 instance;
	
	public Renderer Background;
	public string[] TeksturyNames;
	
	private int current_theme;
	
	void Awake() 
	{
		instance = this;
	}
	
	void Start() 
	{
		ShowTheme(0);
	}
	
	public void nextTheme()
	{
		ShowTheme(current_theme + 1);
	}
	
	void ShowTheme(int nr)
	{
		if(TeksturyNames.Length == 0)
			return;
		
		current_theme = nr % TeksturyNames.Length;
		Background.material.SetTexture("_MainTex", (Texture2D)Resources.Load("_themes/" + TeksturyNames[current_theme]));
	}
}
