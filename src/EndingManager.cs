/*
 * Runs the ending scene. Each collected word is placed, hidden, at a random spot on screen, then
 * the ending text and the words play as a chain of fades. The chain moves on by checking colors
 * each frame: FadeText sets a color to exactly white or clear when a fade ends. After the last
 * word, the ending text fades out and the credits take over.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EndingManager : MonoBehaviour {
	public Text endingText;
	public List<Text> words;
	public GameObject baseWord;
	public GameObject creditsText;
	/// <summary>
	/// Index of the word on show. It also tells whether the sequence has started, since 0 means not
	/// yet.
	/// </summary>
	int currentWord;
	// Use this for initialization
	void Start () {
		globalState.isPaused = true;
		Camera.main.transform.rotation = globalState.cameraRotation;
		if (globalState.stars == null)
		{
			return;
		}
		foreach (Word word in globalState.stars)
		{
			if (word == null)
			{
				continue;
			}
			GameObject newWord = Instantiate(baseWord, new Vector3(Random.Range(0f,Screen.width),Random.Range(0f,Screen.height),Camera.main.nearClipPlane), Quaternion.identity) as GameObject;
			newWord.transform.SetParent(this.gameObject.transform, true);
			Text wordText = newWord.GetComponent<Text>();
			wordText.color = Color.clear;
			wordText.text = word.word;
			Vector3 pos = newWord.transform.position;
			// Moves a word by half its size when its center is within half its size of an edge.
			// For example, width 100 at x 20 gives 20-50 < 0, so x becomes 70.
			if ((pos.x - wordText.preferredWidth/2) < 0)
			{
				pos.x = pos.x + wordText.preferredWidth/2;
			}
			if (pos.x + wordText.preferredWidth/2 > Screen.width)
			{
				pos.x = pos.x - wordText.preferredWidth/2;
			}
			if ((pos.y - wordText.preferredHeight/2) < 0)
			{
				pos.y = pos.y + wordText.preferredHeight/2;
			}
			if (pos.y + wordText.preferredHeight/2 > Screen.height)
			{
				pos.y = pos.y - wordText.preferredHeight/2;
			}
			newWord.transform.position = pos;
			words.Add(wordText);
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Only at the start; otherwise the clear ending text at the end would fade back in.
		if (endingText.color == Color.clear && currentWord == 0)
		{
			endingText.SendMessage("FadeIn",3f);
		}
		if (endingText.color == Color.white)
		{
			// With no words left, the ending text fades out and currentWord goes up, so the clear
			// check below can hand over to the credits.
			if (currentWord >= words.Count )
			{
				endingText.SendMessage("FadeOut",3f);
				currentWord++;
			}
			else
			{
				if (words[currentWord].color == Color.clear)
				{
					words[currentWord].SendMessage("FadeIn",3f);
				}
				if (words[currentWord].color == Color.white)
				{
					words[currentWord].SendMessage("FadeOut",3f);
					currentWord++;
					if (currentWord >= words.Count)
					{
						endingText.SendMessage("FadeOut",3f);
						
					}
					else
					{
						words[currentWord].SendMessage("FadeIn",3f);
					}
				}
			}
		}
		// A nonzero currentWord tells the final clear state apart from the clear state at the
		// start.
		if (endingText.color == Color.clear && currentWord != 0)
		{
			creditsText.SetActive(true);
			this.gameObject.SetActive(false);
		}
	}
}
