/*
 * Fades a UI text between clear and white over a set number of seconds. FadeIn, FadeOut and
 * FadeInOut set the direction and restart the timer, and Update does the fading each frame. When a
 * fade ends, Update sets the exact end color, which other scripts compare against to see that the
 * fade is done. FadeInOut fades in and then reverses once.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeText : MonoBehaviour {
	private float timer;
	/// <summary>
	/// 1 fades in, -1 fades out, 0 does nothing.
	/// </summary>
	private float direction;
	public Text text;
	float duration = 1f;
	
	bool toggleAfter;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (direction == 1)
		{
			timer += Time.deltaTime;
			text.color = Color.Lerp(Color.clear,Color.white,timer/duration);
			if (timer >= duration)
			{
				text.color = Color.white;
				timer = 0;
				if (toggleAfter)
				{
					direction = -direction;
					toggleAfter = false;
				}
				else
				{
					direction = 0;
				}
			}
		}
		else if (direction == -1)
		{
			timer += Time.deltaTime;
			text.color = Color.Lerp(Color.white,Color.clear,timer/duration);
			if (timer >= duration)
			{
				text.color = Color.clear;
				timer = 0;
				if (toggleAfter)
				{
					direction= -direction;
					toggleAfter = false;
				}
				else
				{
					direction = 0;
				}
			}
		}
	}
	public void FadeOut(float s)
	{
		direction = -1;
		duration = s;
		timer = 0;
		toggleAfter = false;
	}
	
	public void FadeIn(float s)
	{
		direction = 1;
		duration = s;
		timer = 0;
		toggleAfter = false;
	}
	
	public void FadeInOut(float s)
	{
		direction = 1;
		duration = s;
		timer = 0;
		toggleAfter = true;
	}
}
