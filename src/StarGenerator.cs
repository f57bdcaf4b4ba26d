/*
 * Spawns clusters of star objects around a given point and tags each new star with a word drawn
 * without replacement from seven word lists, which Start fills from semicolon-separated text
 * resources. genStarCloud first prunes destroyed stars and runs the end check in CheckStars, then
 * places stars only where no collider lies within minDistance. Each new star gets a word from
 * GenerateWord, after which GenerateSocietyMove may link a connected star to an unconnected one.
 * Update repeats the CheckStars end check every two seconds while globalState.isPaused is false.
 * When more than one star exists and none lacks a connection, CheckStars pauses the game and
 * either shows endUI or calls PrepareStarsForTransition, which copies the star words into
 * globalState before loading the Ending scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarGenerator : MonoBehaviour
{
    /// <summary>
    /// Capacity is set to maxStars in Start and acts as the fullness test in genStarCloud and as
    /// the denominator of the link chance in GenerateSocietyMove; destroyed stars become null
    /// entries until CheckStars removes them.
    /// </summary>
    List<GameObject> stars;
    public GameObject initialStar;
    public GameObject starPrefab;
    public int starsToGenerate = 5;
    public float minDistance = 1f;
    public float offset = 1.5f;
    /// <summary>
    /// Set by genStarCloud from the distance argument and floored at 1; it scales both the spawn
    /// radius and the reach allowed for links in GenerateSocietyMove.
    /// </summary>
    float currentMagnitude = 1f;
    public float magnitudeGrowth = 0.5f;
    public int maxStars = 500;

    /// <summary>
    /// Each list gets capacity 100, which FillWordList uses as its fill target; GenerateWord
    /// removes every word it hands out, so no word is given to two stars.
    /// </summary>
    List<string> artistWords;
    List<string> techWords;
    List<string> skillsWords;
    List<string> ldjamWords;
    List<string> gamesWords;
    List<string> gconceptWords;
    List<string> qualWords;
    public GameObject endUI;

    void Start ()
    {
        // maxStars is read only here, so changing it after Start does not resize the list.
        stars = new List<GameObject>(maxStars);
        stars.Add(initialStar);

        artistWords = new List<string>(100);
        techWords = new List<string>(100);
        skillsWords = new List<string>(100);
        ldjamWords = new List<string>(100);
        gamesWords = new List<string>(100);
        gconceptWords = new List<string>(100);
        qualWords = new List<string>(100);

        string[] splitArray = new string[] {";"};
        FillWordList(artistWords, "Artists", splitArray);
        FillWordList(techWords, "Techniques", splitArray);
        FillWordList(skillsWords, "Skills", splitArray);
        FillWordList(ldjamWords, "LDRelated", splitArray);
        FillWordList(gamesWords, "Games", splitArray);
        FillWordList(gconceptWords, "GameConcepts", splitArray);
        FillWordList(qualWords, "Qualities", splitArray);
    }

    /// <summary>
    /// Accumulates frame time so that Update runs CheckStars at most once every two seconds.
    /// </summary>
    float starCheckTimer = 0.0F;

    void Update ()
    {
        if (globalState.isPaused)
            return;

        starCheckTimer += Time.deltaTime;

        if (starCheckTimer >= 2f)
        {
            // Resetting to zero rather than subtracting two drops any overshoot, so checks drift
            // slightly later than exact two-second steps.
            starCheckTimer = 0.0F;
            if (!CheckStars())
                return;
        }
    }

	/// <summary>
	/// Spawns up to ceil(starsToGenerate + currentMagnitude) stars around position. For example,
	/// distance 4 gives currentMagnitude 2, so with defaults it makes 7 attempts inside a sphere of
	/// radius offset * 2 = 3; distance 1 gives 0.5, which is raised to 1, so 6 attempts within
	/// radius 1.5.
	/// </summary>
	public void genStarCloud (Vector3 position, float distance, Word word)
    {
        // An empty source word spawns nothing; the call only prunes destroyed stars and runs the
        // end check.
        if (word.word == string.Empty)
        {
            if (!CheckStars())
                return;
            return;
        }
        // A list that has reached its initial capacity (maxStars) is treated as full, so again
        // only the end check runs.
        if (stars.Count == stars.Capacity)
        {
            if (!CheckStars())
                return;
            return;
        }

        // False means CheckStars has already paused the game and started the ending, so no more
        // stars are placed.
        if (!CheckStars())
            return;

        currentMagnitude = distance * 0.5f;
        if (currentMagnitude < 1f)
            currentMagnitude = 1f;

		int ceilMagnitude = Mathf.CeilToInt(starsToGenerate + currentMagnitude);
		for (int i = 0; i < ceilMagnitude; i++) {
			Vector3 spawnPoint = (Random.insideUnitSphere  * offset * currentMagnitude);
			spawnPoint = position + spawnPoint;
			
			int reGenerateTries = 0;
			
			// Rechecked for every star, because a single cloud can push the count to maxStars
			// partway through the loop.
			if (stars.Count >= maxStars)
				break;
			else
			while (reGenerateTries < 5) {
				// A point with any collider inside minDistance is redrawn, up to five times; if
				// all five draws are blocked, that star is skipped, so a crowded area can yield
				// fewer stars than ceilMagnitude.
				if (Physics.OverlapSphere (spawnPoint, minDistance).Length > 0) {
					++reGenerateTries;
					spawnPoint = (Random.insideUnitSphere * offset * currentMagnitude);
					spawnPoint = position + spawnPoint;
					continue;
				}
				else {
					// Setting the counter to the limit ends the retry loop once this point has
					// been used.
					reGenerateTries = 5;
					GameObject star = Instantiate (starPrefab, spawnPoint, Quaternion.identity) as GameObject;
					stars.Add (star);
					// Passes this generator to components on the new star before its word is
					// assigned.
					star.SendMessage("RegisterStarGenerator",this);
					GenerateWord(star, word);
					continue;
				}
			}
		}

        // Runs even when no star was placed in this call.
        GenerateSocietyMove();
    }

    /// <summary>
    /// Chooses, from the word lists that are not yet empty, one whose type may follow the source
    /// word's type, takes a random word from it, removes that word and sends it to the new star
    /// through SetWord.
    /// </summary>
    void GenerateWord(GameObject go, Word word)
    {
        // When every list is empty, the star gets an empty INITIAL word and every star still
        // lacking a connection receives ForceFade(5f).
        if (techWords.Count == 0 && skillsWords.Count == 0 && ldjamWords.Count == 0 && gconceptWords.Count == 0 && artistWords.Count == 0 && gamesWords.Count == 0 && qualWords.Count == 0)
        {
            go.SendMessage("SetWord", new Word(string.Empty, WordType.INITIAL));

            foreach(GameObject star in stars)
            {
                if(!star.GetComponent<ConnectStar>().hasConnection())
                {
                    star.GetComponent<StarFade>().ForceFade(5f);
                }
            }

            return;
        }

        List<WordType> options = new List<WordType>();

        // Each source type lists the types allowed to follow it, and only lists with words left
        // are offered. For example, an ARTISTS word can lead to GAMES, TECHNIQUES, QUALITIES,
        // LUDUMDARE or SKILLS. INITIAL falls to the default case, which allows all seven.
        switch (word.type)
        {
            case WordType.ARTISTS:
                if (gamesWords.Count > 0)
                    options.Add(WordType.GAMES);
                if (techWords.Count > 0)
                    options.Add(WordType.TECHNIQUES);
                if (qualWords.Count > 0)
                    options.Add(WordType.QUALITIES);
                if (ldjamWords.Count > 0)
                    options.Add(WordType.LUDUMDARE);
                if (skillsWords.Count > 0)
                    options.Add(WordType.SKILLS);
                break;
            case WordType.GAMES:
                if (artistWords.Count > 0)
                    options.Add(WordType.ARTISTS);
                if (techWords.Count > 0)
                    options.Add(WordType.TECHNIQUES);
                if (qualWords.Count > 0)
                    options.Add(WordType.QUALITIES);
                if (ldjamWords.Count > 0)
                    options.Add(WordType.LUDUMDARE);
                if (gconceptWords.Count > 0)
                    options.Add(WordType.GAMECONCEPTS);
                break;
            case WordType.LUDUMDARE:
                if (gamesWords.Count > 0)
                    options.Add(WordType.GAMES);
                if (artistWords.Count > 0)
                    options.Add(WordType.ARTISTS);
                if (gconceptWords.Count > 0)
                    options.Add(WordType.GAMECONCEPTS);
                break;
            case WordType.QUALITIES:
                if (gamesWords.Count > 0)
                    options.Add(WordType.GAMES);
                if (techWords.Count > 0)
                    options.Add(WordType.TECHNIQUES);
                if (artistWords.Count > 0)
                    options.Add(WordType.ARTISTS);
                break;
            case WordType.SKILLS:
                if (artistWords.Count > 0)
                    options.Add(WordType.ARTISTS);
                if (techWords.Count > 0)
                    options.Add(WordType.TECHNIQUES);
                if (gconceptWords.Count > 0)
                    options.Add(WordType.GAMECONCEPTS);
                break;
            case WordType.TECHNIQUES:
                if (gamesWords.Count > 0)
                    options.Add(WordType.GAMES);
                if (artistWords.Count > 0)
                    options.Add(WordType.ARTISTS);
                if (qualWords.Count > 0)
                    options.Add(WordType.QUALITIES);
                if (skillsWords.Count > 0)
                    options.Add(WordType.SKILLS);
                break;
            default:
                if (gamesWords.Count > 0)
                    options.Add(WordType.GAMES);
                if (artistWords.Count > 0)
                    options.Add(WordType.ARTISTS);
                if (qualWords.Count > 0)
                    options.Add(WordType.QUALITIES);
                if (skillsWords.Count > 0)
                    options.Add(WordType.SKILLS);
                if (ldjamWords.Count > 0)
                    options.Add(WordType.LUDUMDARE);
                if (gconceptWords.Count > 0)
                    options.Add(WordType.GAMECONCEPTS);
                if (techWords.Count > 0)
                    options.Add(WordType.TECHNIQUES);
                break;
        }

        // Some lists may still hold words while none of them is allowed after this type; the star
        // then gets an empty word.
        if (options.Count == 0)
        {
            go.SendMessage("SetWord", new Word(string.Empty, WordType.INITIAL));
            return;
        }

        // The int overload of Random.Range excludes its upper bound, so each eligible list has an
        // equal chance, whatever its size.
        int chosenWordList = UnityEngine.Random.Range(0, options.Count);
        string newWord = string.Empty;
        int wordIndex = 0;
        switch (options[chosenWordList])
        {
            case WordType.ARTISTS:
                wordIndex = UnityEngine.Random.Range(0, artistWords.Count);
                newWord = artistWords[wordIndex];
                artistWords.RemoveAt(wordIndex);
                break;
            case WordType.GAMES:
                wordIndex = UnityEngine.Random.Range(0, gamesWords.Count);
                newWord = gamesWords[wordIndex];
                gamesWords.RemoveAt(wordIndex);
                break;
            case WordType.GAMECONCEPTS:
                wordIndex = UnityEngine.Random.Range(0, gconceptWords.Count);
                newWord = gconceptWords[wordIndex];
                gconceptWords.RemoveAt(wordIndex);
                break;
            case WordType.LUDUMDARE:
                wordIndex = UnityEngine.Random.Range(0, ldjamWords.Count);
                newWord = ldjamWords[wordIndex];
                ldjamWords.RemoveAt(wordIndex);
                break;
            case WordType.QUALITIES:
                wordIndex = UnityEngine.Random.Range(0, qualWords.Count);
                newWord = qualWords[wordIndex];
                qualWords.RemoveAt(wordIndex);
                break;
            case WordType.SKILLS:
                wordIndex = UnityEngine.Random.Range(0, skillsWords.Count);
                newWord = skillsWords[wordIndex];
                skillsWords.RemoveAt(wordIndex);
                break;
            case WordType.TECHNIQUES:
                wordIndex = UnityEngine.Random.Range(0, techWords.Count);
                newWord = techWords[wordIndex];
                techWords.RemoveAt(wordIndex);
                break;
            default:
                go.SendMessage("SetWord", new Word(string.Empty, WordType.INITIAL));
                break;
        }

        // The word type sent is the list it came from, so the next cloud spawned from this star
        // uses that type's table above.
        go.SendMessage("SetWord", new Word(newWord, options[chosenWordList]));
    }

    /// <summary>
    /// Loads the named TextAsset and splits it on the delimiter, keeping empty entries. It adds
    /// random distinct entries until the list reaches its capacity or 100 draws in a row hit
    /// entries already present, so a resource with fewer than 100 distinct entries stops after
    /// those 100 misses. The asset is unloaded after sampling.
    /// </summary>
    void FillWordList(List<string> list, string res, string[] delimiter)
    {
        TextAsset txtDataFile = Resources.Load<TextAsset>(res);
        string[] entries = txtDataFile.text.Split(delimiter, System.StringSplitOptions.None);
        int repeating = 0;
        while (list.Count < list.Capacity && repeating < 100)
        {
            string entry = entries[UnityEngine.Random.Range(0, entries.Length)];
            if (list.Contains(entry))
            {
                repeating++;
                continue;
            }
            else
            {
                list.Add(entry);
                repeating = 0;
            }
        }

        Resources.UnloadAsset(txtDataFile);
    }

    /// <summary>
    /// Needs at least seven stars. The game is paused while links are tried, and the chance of
    /// trying equals stars.Count / Capacity * 5; for example, 50 of 500 stars gives 0.5, and 100 or
    /// more gives certainty.
    /// </summary>
    void GenerateSocietyMove()
    {
        if (stars.Count < 7)
            return;

        globalState.isPaused = true;

        float r = UnityEngine.Random.value;
        
        if (r < (float)stars.Count / stars.Capacity * 5f)
        {
            // Makes at most 20 random pair tries; pairs farther apart than currentMagnitude *
            // minDistance are skipped.
            for (int i = 0; i < 20; i++)
            {
                int randStar1 = UnityEngine.Random.Range(0, stars.Count);
                int randStar2 = UnityEngine.Random.Range(0, stars.Count);
                if (randStar1 == randStar2)
                    continue;

                if (Mathf.Abs(Vector3.Distance(stars[randStar1].transform.position, stars[randStar2].transform.position)) > (currentMagnitude * minDistance))
                    continue;

                ConnectStar star1 = stars[randStar1].GetComponent<ConnectStar>(), star2 = stars[randStar2].GetComponent<ConnectStar>();

                // A link goes only from a star that already has a connection to one that has none;
                // a successful onSocietyConnect returns with globalState.isPaused still true.
                if (star1.hasConnection() && !star2.hasConnection())
                {
                    if (star1.onSocietyConnect(star2.gameObject))
                        return;
                }
            }
        }
        // Reached when no link was made, so play resumes.
        globalState.isPaused = false;
    }

    /// <summary>
    /// Null entries are destroyed stars and are skipped. The camera rotation is saved so the Ending
    /// scene can read it from globalState along with the words.
    /// </summary>
    public void PrepareStarsForTransition()
    {
        globalState.stars = new List<Word>();
        foreach (GameObject obj in stars)
        {
            if (obj == null)
                continue;

            globalState.stars.Add(obj.GetComponent<StarWord>().word);
        }
        globalState.cameraRotation = Camera.main.transform.rotation;
        Application.LoadLevel("Ending");
    }

    bool CheckStars()
    {
        // Iterating backwards keeps the remaining indices valid while entries are removed.
        for (int i = stars.Count-1; i > -1; i--)
        {
            if (stars[i] == null)
                stars.RemoveAt(i);
        }

        // While paused, the end check is skipped and true is returned, so callers carry on.
        if (globalState.isPaused)
            return true;

        int emptys = 0;
        foreach (GameObject go in stars)
        {
            if (!go.GetComponent<ConnectStar>().hasConnection())
                emptys++;
        }

        // A single star never ends the game, even if it has no connection.
        if (emptys == 0 && stars.Count > 1)
        {
            globalState.isPaused = true;
            // On these web players the Ending scene is loaded at once; on other platforms endUI is
            // shown instead.
            if (Application.platform == RuntimePlatform.OSXWebPlayer ||
                Application.platform == RuntimePlatform.WebGLPlayer ||
                Application.platform == RuntimePlatform.WindowsWebPlayer)
            {
                PrepareStarsForTransition();
            }
            else
            {
                endUI.SetActive(true);
            }

            // False tells callers that the game has ended and they should stop.
            return false;
        }
        else
            return true;
    }
}
