/*
 * Steps a tutorial through its hints. Each of onInitialClick, onConnect, onMove, onDrag and onZoom
 * acts only in its own stage: it fades the current hint out, fades the next one in and moves to
 * the next stage. If the player stalls for tutorialTimeout seconds, the current hint fades out and
 * the goal text is shown, skipping the rest. Stage 5 means the tutorial is finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroTextController : MonoBehaviour {
	public GameObject titleText;
	public GameObject introText;
	public GameObject connectText;
	public GameObject moveText;
	public GameObject dragText;
	public GameObject zoomText;
	public GameObject goalText;
	int stage;
	float timer;
	public float tutorialTimeout = 10f;
	public Text wordLabel;
	
	void Update()
	{
		// Stage 0 waits for the first click and stage 4 has no timeout, so only stages 1 to 3
		// count time.
		if (stage == 0 || stage >= 4)
		{
			return;
		}
		else
		{
			timer += Time.deltaTime;
			if (timer >= tutorialTimeout)
			{
				switch (stage)
				{
				case 1:
					connectText.GetComponent<FadeText>().FadeOut(1);
					break;
				case 2:
					moveText.GetComponent<FadeText>().FadeOut(1);
					break;
				case 3:
					dragText.GetComponent<FadeText>().FadeOut(1);
					break;
				case 4:
					zoomText.GetComponent<FadeText>().FadeOut(1);
					break;
				}
				goalText.GetComponent<FadeText>().FadeInOut(10);
				// Jumping to 5 makes every stage handler ignore later calls.
				stage = 5;
			}
		}
	}
	public void onInitialClick()
	{
		if (stage == 0)
		{
			titleText.GetComponent<FadeText>().FadeOut(1);
			introText.GetComponent<FadeText>().FadeOut(1);
			connectText.GetComponent<FadeText>().FadeIn(1);
			stage++;
			// The timer is reset at each step, so the timeout counts from the latest hint.
			timer = 0;
		}
	}
	
	public void onConnect()
	{
		if (stage == 1)
		{
			connectText.GetComponent<FadeText>().FadeOut(1);
			moveText.GetComponent<FadeText>().FadeIn(1);
			stage++;
			timer = 0;
		}
	}
	
	public void onMove()
	{
		if (stage == 2)
		{
			moveText.GetComponent<FadeText>().FadeOut(1);
			dragText.GetComponent<FadeText>().FadeIn(1);
			stage++;
			timer = 0;
		}
	}
	
	public void onDrag()
	{
		if (stage == 3)
		{
			dragText.GetComponent<FadeText>().FadeOut(1);
			zoomText.GetComponent<FadeText>().FadeIn(1);
			stage++;
			timer = 0;
		}
	}
	
	public void onZoom()
	{
		if (stage == 4)
		{
			zoomText.GetComponent<FadeText>().FadeOut(1);
			goalText.GetComponent<FadeText>().FadeInOut(10);
			stage++;
		}
	}
	
	public void SetWord(string word)
	{
		wordLabel.text = word;
	}
}
