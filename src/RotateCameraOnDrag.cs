/*
 * Turns a left drag into rotation of this object and a right drag into moving the main camera
 * along its forward axis, hiding the cursor while either button is held. A click that selected a
 * star sets the static clickUsed, which blocks rotation until the button is released. The time
 * each drag is held is added up, and above tutorialThreshhold the tutorial canvas is told that a
 * drag or zoom happened.
 */
using UnityEngine;

public class RotateCameraOnDrag : MonoBehaviour {
	public static bool clickUsed;
	// Use this for initialization
	public float zoomSpeed = .3f;
	public mouseCursor mCursor;
	float tutorialDuration;
	public float tutorialThreshhold = 1f;
	public GameObject textCanvas;
	void Start () 
	{
		
	}
	void LateUpdate()
	{
		if (Input.GetButtonDown("Click") || Input.GetButtonDown("Right Click"))
		{
			tutorialDuration = 0;
		}
		if (!clickUsed && Input.GetButton("Click"))
		{
			mCursor.Visible = false;
			Vector3 diff = mCursor.Difference;
			transform.Rotate(Vector3.right,diff.y);
			transform.Rotate(Vector3.up,diff.x);
			tutorialDuration += Time.deltaTime;
		}
		if (Input.GetButton("Right Click"))
		{
			mCursor.Visible = false;
			Vector3 diff = mCursor.Difference * zoomSpeed;
			// Vertical and horizontal mouse motion both add to the zoom step.
			Camera.main.transform.Translate(0,0,diff.y + diff.x);
			tutorialDuration += Time.deltaTime;
		}
		if (Input.GetButtonUp("Click"))
		{
			if (!Input.GetButton("Right Click"))
			{
				mCursor.Visible = true;
				clickUsed = false;
			}
			if (tutorialDuration >= tutorialThreshhold && !clickUsed)
			{
				textCanvas.SendMessage("onDrag");
			}
		}
		if (Input.GetButtonUp("Right Click"))
		{
			if (!Input.GetButton("Click"))
			{
				mCursor.Visible = true;
				clickUsed = false;
			}
			if (tutorialDuration >= tutorialThreshhold)
			{
				textCanvas.SendMessage("onZoom");
			}
		}
	}
}
