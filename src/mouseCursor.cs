/*
 * Drives a sprite cursor from raw mouse-axis input while the system cursor is hidden and locked.
 * Each frame it clamps the position to the screen, places the sprite in front of the main camera
 * and, when not paused, raycasts the Star layer to show the word of the star under the cursor on
 * textCanvas. A click is passed to UI-layer objects through the EventSystem and selects a star;
 * releasing over a different star sends onConnect from the selected star to it. Releasing over the
 * same star keeps it selected and lerps armReference toward it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class mouseCursor : MonoBehaviour
{	
	private Vector3 position = new Vector3();
    private Vector3 difference = new Vector3();
    private GameObject selected;
	public GameObject armReference;

    public float panSpeed = 10f;

	/// <summary>
	/// Lerp fraction from 0 to 1; setting it to 0 restarts a pan, and with panSpeed 10 a pan
	/// completes in about 0.1 seconds.
	/// </summary>
	private float panning;
	private Vector3 sourcePosition;
	private Vector3 targetPosition;

	public GameObject textCanvas;

	public Vector3 Position {
		get {
			return position;
		}
		
		// Assigning the position also moves the sprite at once rather than waiting for the next
		// Update.
		set {
            position = value;
            MoveTo(value);
		}
	}

	private bool visible = true;
    public bool Visible
    {
        get
        {
            return visible;
        }
        set
        {
            visible = value;
            // Hiding the cursor also stops hover text, because Update only raycasts for it while
            // visible is true.
            gameObject.GetComponent<SpriteRenderer>().enabled = value;
        }
    }

    public Vector3 Difference
    {
        get
        {
            return difference;
        }
    }

	void Start ()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        // Starts at the horizontal centre, one third of the way up from the bottom of the screen.
        position = new Vector3(Screen.width / 2f, Screen.height / 3f);
        MoveTo(position);
	}
	
	void Update ()
    {

		if(panning < 1f)
		{
			panning += Time.deltaTime * panSpeed;
			armReference.transform.position = Vector3.Lerp(sourcePosition, targetPosition, panning);
		}

		// Axis deltas are added straight to the screen-pixel position with no scaling, then
		// clamped to the screen rectangle.
		difference = new Vector3(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        position += difference;

        if (position.x < 0f)
            position.x = 0f;
        if (position.x > Screen.width)
            position.x = Screen.width;
        if (position.y < 0f)
            position.y = 0f;
        if (position.y > Screen.height)
            position.y = Screen.height;

        MoveTo(position);

        Ray r = Camera.main.ScreenPointToRay(position);
        RaycastHit hit;

        if (!globalState.isPaused)
        {
            if ((visible) && (Physics.Raycast(r, out hit, Camera.main.farClipPlane, 1 << LayerMask.NameToLayer("Star"))))
            {
                textCanvas.SendMessage("SetWord", hit.collider.gameObject.GetComponent<StarWord>().word.word);
            }
            else
                textCanvas.SendMessage("SetWord", string.Empty);
        }

        if (Input.GetButtonDown("Click"))
        {
            // A click while the system cursor is visible or unlocked hides and locks it again and
            // recentres the software cursor before the click is handled.
            if (Cursor.visible || Cursor.lockState == CursorLockMode.None)
            {
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
                position = new Vector3(Screen.width / 2f, Screen.height / 3f);
                MoveTo(position);
            }

            PointerEventData pointer = new PointerEventData(EventSystem.current);
            pointer.position = position;

            List<RaycastResult> raycastResults = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointer, raycastResults);

            if (raycastResults.Count > 0)
            {
                foreach (var result in raycastResults)
                {
                    // UI hits set RotateCameraOnDrag.clickUsed and receive RegisterClick with the
                    // cursor position; star selection below still runs unless the game is paused.
                    if (result.gameObject.layer == LayerMask.NameToLayer("UI"))
                    {
                        RotateCameraOnDrag.clickUsed = true;
                        result.gameObject.SendMessage("RegisterClick", position);
                    }
                }
            }

            if (globalState.isPaused)
                return;

            if (Physics.Raycast(r, out hit, Camera.main.farClipPlane, 1 << LayerMask.NameToLayer("Star")))
            {
                // Selecting a new star deselects any earlier one first, so at most one star is
                // selected.
                if (selected != null)
                {
                    selected.SendMessage ("onDeselect");
                }
                selected = hit.collider.gameObject;
                selected.SendMessage("onClick");
				textCanvas.SendMessage("onInitialClick");
                AudioManager.PlayConnect();
            }
        }

        // While paused, releases are ignored, so a selection made earlier survives until play
        // resumes.
        if (globalState.isPaused)
            return;

        if (Input.GetButtonUp("Click"))
        {
            if (Physics.Raycast(r, out hit, Camera.main.farClipPlane, 1 << LayerMask.NameToLayer("Star")))
            {
                // Releasing over a different star connects the selected star to it and clears the
                // selection; releasing over the same star changes nothing here.
                if (!hit.collider.gameObject.Equals(selected))
                {
                    if (selected != null)
                    {
                        selected.SendMessage ("onDeselect");
                        selected.SendMessage("onConnect", hit.collider.gameObject);
						textCanvas.SendMessage("onConnect");
                    }
                    selected = null;
                }
            }
            else
            {
                if (selected != null)
                {
                    selected.SendMessage ("onDeselect");
                }
                selected = null;
            }

            // Still set only when the button was released over the star that was pressed, so that
            // star becomes the pan target.
            if (selected != null)
            {
				targetPosition = selected.transform.position;
				sourcePosition = armReference.transform.position;
				panning = 0f;
				textCanvas.SendMessage("onMove");
			}
        }
    }

    void MoveTo(Vector3 pos)
    {
        // The sprite is placed 10 units in front of the main camera along the ray through the
        // screen point.
        transform.position = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 10f));
    }
}
