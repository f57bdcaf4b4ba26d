/*
 * Keeps one audio object that follows the main camera, loops the background music and plays short
 * connect sounds. The first instance to run Start becomes the static singleton and later copies
 * destroy themselves. PlayConnect is static and reads that singleton, so it needs Start to have
 * run first.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager _AudioManager;
    public AudioSource music;
    public static AudioSource _music;
    public AudioSource[] connectPlayer;
    public AudioClip[] connectSounds;

    // Use this for initialization
    void Start()
    {
        if (_AudioManager != null)
        {
            // A second copy removes itself at once, so the music keeps playing from the first
            // object, which survives scene loads.
            DestroyImmediate(gameObject);
        }
        else
        {
            _AudioManager = this;
            _music = music;
            DontDestroyOnLoad(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position != Camera.main.transform.position)
        {
            transform.position = Camera.main.transform.position;
        }
        // Restarting whenever playback stops makes the music loop without end.
        if (!_music.isPlaying)
        {
            _music.Play();
        }
    }

    public static void PlayConnect()
    {
        // Uses the first idle source. If all are busy, source 0 is stopped and reused, so a sound
        // is played every time; the clip index has an exclusive upper bound, so 3 clips give 0 to
        // 2.
        for (int i = 0; i < _AudioManager.connectPlayer.Length; i++)
        {
            if (!_AudioManager.connectPlayer[i].isPlaying)
            {
                int sound = Random.Range(0,_AudioManager.connectSounds.Length);
                _AudioManager.connectPlayer[i].PlayOneShot(_AudioManager.connectSounds[sound],.2f);
                return;
            }
        }
        int randomSound = Random.Range(0, _AudioManager.connectSounds.Length);
        _AudioManager.connectPlayer[0].Stop();
        _AudioManager.connectPlayer[0].PlayOneShot(_AudioManager.connectSounds[randomSound], .2f);
    }
}
