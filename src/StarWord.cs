/*
 * Defines the word and type carried by each star, the component that holds it on a star object,
 * and static state shared across scripts and scenes: the pause flag, the saved star words and the
 * camera rotation.
 */
using UnityEngine;

public enum WordType {ARTISTS, GAMECONCEPTS, GAMES, LUDUMDARE, QUALITIES, SKILLS, TECHNIQUES, INITIAL }

[System.Serializable]
public class Word {
	public string word;
	public WordType type;

	public Word(string w, WordType t) {
		this.word = w;
		this.type = t;
	}
}

public class StarWord : MonoBehaviour {

	public Word word;

	public void SetWord (Word w)
	{
		word = w;
	}
}

public static class globalState {
    public static System.Collections.Generic.List<Word> stars;
    public static bool isPaused = false;
    public static bool playerLineRunning = false;
    public static Quaternion cameraRotation = Quaternion.identity;
}
