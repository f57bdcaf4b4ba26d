/*
 * Renders the screenshot camera into an offscreen texture and reads the result back as a PNG. On
 * web players the bytes go to the hosting page; otherwise they are saved to a timestamped file in
 * the working directory. Then the star generator is told to prepare for the transition.
 */
using UnityEngine;

public class ScreenCaptureOnClick : MonoBehaviour {
	public StarGenerator gen;
	public Camera sShotCamera;
	public void RegisterClick(Vector3 pos)
	{
		RenderTexture ssRenderTex = new RenderTexture(Screen.width,Screen.height,24);
		ssRenderTex.enableRandomWrite = true;
		ssRenderTex.Create();
		Texture2D ssTexture = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,false);
		sShotCamera.targetTexture = ssRenderTex;
		sShotCamera.enabled = true;
		sShotCamera.Render();
		// ReadPixels reads from the active render texture, so it is set just before the read and
		// cleared just after.
		RenderTexture.active = ssRenderTex;
		ssTexture.ReadPixels(new Rect(0,0,Screen.width,Screen.height),0,0);
		RenderTexture.active = null;
		sShotCamera.targetTexture = null;
		sShotCamera.enabled = false;
		byte[] bytes = ssTexture.EncodeToPNG();
		Destroy(ssRenderTex);
		Destroy(ssTexture);
		if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WebGLPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			Application.ExternalCall("createImageFromTexture",bytes,Screen.width,Screen.height);
		}
		else
		{
			System.IO.File.WriteAllBytes("./Constellation-"+System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss")+".png",bytes);
		}
		gen.PrepareStarsForTransition();
	}
}
