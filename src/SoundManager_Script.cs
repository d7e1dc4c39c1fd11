using UnityEngine;

/// <summary>
/// Made by the menu scene and kept across scene loads. Music plays on child 0's AudioSource;
/// clicks and the level-end sounds on this object's own.
/// </summary>
public class SoundManager_Script : MonoBehaviour
{
    public static SoundManager_Script _instance;

    public AudioClip gpSound, levelFail, levelComplete, buttonClick;

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private AudioSource music
    {
        get { return transform.GetChild(0).GetComponent<AudioSource>(); }
    }

    public void playMusic_Sound(AudioClip clip)
    {
        music.clip = clip;
        music.Play();
    }

    /// <summary>
    /// True stops the music, false pauses it.
    /// </summary>
    public void gp_Sound_Stop(bool stop)
    {
        if (stop)
        {
            music.Stop();
        }
        else
        {
            music.Pause();
        }
    }

    public void gp_Sound_Resume()
    {
        music.UnPause();
    }

    public void buttonClickSound()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonClick);
    }

    public void levelFail_Or_CompleteSound(AudioClip clip)
    {
        AudioSource effects = GetComponent<AudioSource>();
        effects.clip = clip;
        effects.Play();
    }

    public void Stop_levelFail_Or_CompleteSound()
    {
        GetComponent<AudioSource>().Stop();
    }
}
