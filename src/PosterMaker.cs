/*
 * From the context menu, renders TheCamera once into a temporary 3400x6400 render texture, copies
 * it into a texture, encodes that as PNG and writes it to Poster.png under SaveGame's master path,
 * replacing any earlier file.
 */
using System.IO;
using UnityEngine;

public class PosterMaker:MonoBehaviour
{
	public Camera TheCamera;
	
	[ContextMenu("Fotka")]
	void Fotka()
	{
		RenderTexture rt=RenderTexture.GetTemporary(3400,6400,24);
		TheCamera.targetTexture=rt;
		TheCamera.Render();
		// ReadPixels reads from the active render texture, so rt must be active here; resetting it
		// and targetTexture afterwards returns rendering to the screen.
		RenderTexture.active=rt;
		Texture2D screenShot = new Texture2D(rt.width,rt.height, TextureFormat.RGB24, false);
		screenShot.ReadPixels(new Rect(0, 0, rt.width,rt.height), 0, 0); 
		RenderTexture.active=null;
		RenderTexture.ReleaseTemporary(rt);
		TheCamera.targetTexture=null;
		byte[] bytes = PNG.IDEncodeToPNG(screenShot);
		Destroy(screenShot);
		using(FileStream f=new FileStream(SaveGame.GetMasterPath()+"Poster.png",FileMode.Create,FileAccess.Write))
		{
			f.Write(bytes,0,bytes.Length);
		}
		bytes=null;
		
	}
}
