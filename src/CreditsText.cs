/*
 * Scrolls the credits upward until they reach the height limit, then fades the text out over 10
 * seconds. Once the text is fully clear, it unpauses the game and loads scene 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsText : MonoBehaviour {
	public Text text;
	RectTransform rt;
	void Start () {
		rt = GetComponent<RectTransform>();
	}
	
	void LateUpdate () {
		if (rt.position.y - rt.rect.height/2 >= (Screen.height-rt.rect.height)/2)
		{
			if (text.color == Color.white)
			{
				text.gameObject.SendMessage("FadeOut",10f);
			}
			if (text.color == Color.clear)
			{
				globalState.isPaused = false;
				Application.LoadLevel(0);
			}
		}
		else
		{
			transform.Translate(Vector3.up * speed * Time.deltaTime);
		}
	}
	
	public float speed = 1f;
}
