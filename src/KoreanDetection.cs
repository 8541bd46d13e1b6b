/*
 * Renders camera c once into rt, reads the pixels back and sums their red channel. A zero sum
 * stores 0 under the "Korean Available" pref and switches TextManager to English if Korean is
 * selected; any other sum stores 1. The object then destroys itself.
 */
using UnityEngine;
public class KoreanDetection : MonoBehaviour {
	public RenderTexture rt;
	public Camera c;
	// Use this for initialization
	void Start () {

		c.Render();
		// The active render texture is swapped only for ReadPixels and restored immediately
		// afterwards.
		RenderTexture current = RenderTexture.active;
		RenderTexture.active = rt;
		Texture2D image = new Texture2D(rt.width, rt.height,TextureFormat.RGBA32,false);
		image.ReadPixels(new Rect(0f,0f,rt.width, rt.height),0,0,false);
		image.Apply();
		RenderTexture.active = current;
		Color32 [] ColorArray = image.GetPixels32();
		int Suma = 0;
		for(int i = 0; i < ColorArray.Length; i++){
			Suma += ColorArray[i].r;
		}
		print("suma = " + Suma);

		string language = TextManager.getSelectedLanguage();
		if (string.IsNullOrEmpty(language)) {
			TextManager.Init ();
			language = TextManager.getSelectedLanguage();
		}
		
		if(Suma == 0){

			if(language == SystemLanguage.Korean.ToString()){
				TextManager.SelectLanguage(SystemLanguage.English);
			}
			PlayerPrefs.SetInt("Korean Available",0);

		}else{
			PlayerPrefs.SetInt("Korean Available",1);
		}
		Destroy(gameObject);
	}
	
}
