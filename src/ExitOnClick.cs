using UnityEngine;

public class ExitOnClick : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void RegisterClick(Vector3 point)
	{
		// In web players and the editor the click only frees the cursor; elsewhere it quits.
		if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WebGLPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.isEditor)
		{
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
		}
		else
		{
			Application.Quit();
		}
	}
}
