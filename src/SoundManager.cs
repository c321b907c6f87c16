/*
 * Keeps a persistent sound singleton and the sound settings. The master, effects and music
 * switches live in PlayerPrefs as 0/1 integers, and effects and music both require master to be
 * on. Sounds play from the indexed effects and musics arrays, from named child objects, or from
 * clips loaded out of Resources onto one shared AudioSource.
 */
using UnityEngine;


public class SoundManager : MonoBehaviour {
    public AudioSource[] effects;
    public AudioSource[] musics;
    public static SoundManager instance = null;
    public enum SoundFx { BUTTON_TAPPED, SHOW_NEW_CARD }
    private AudioSource audioSource;


    void Awake()
    {
        // The newest instance wins: an existing different instance has its whole GameObject
        // destroyed, and this one survives scene loads.
        if (instance != null && instance != this)
        {
            Destroy(instance.gameObject);
            Debug.LogError("Sound Manager already instanced at scene...");
        }

        instance = this;
        DontDestroyOnLoad(this.gameObject);

        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        ActivaPorPrimeraVez();
    }

    public static bool IsMusicActive()
    {
        if (!IsMasterSoundActive())
        {
            return false;
        }

        // A missing key reads as 0, so music counts as off until ActivaPorPrimeraVez writes
        // defaults in Start.
        return (PlayerPrefs.GetInt("sound_music") == 0) ? false : true;
    }

    public static void SetMusicActive(bool on)
    {
        PlayerPrefs.SetInt("sound_music", (on) ? 1 : 0);
    }

    public static bool IsEffectsActive()
    {
        if (!IsMasterSoundActive())
        {
            return false;
        }
        return (PlayerPrefs.GetInt("sound_effects") == 0) ? false : true;
    }

    public static void SetEffectActive(bool on)
    {
        PlayerPrefs.SetInt("sound_effects", (on) ? 1 : 0);
    }



    public static bool IsMasterSoundActive()
    {
        return (PlayerPrefs.GetInt("master_sound") == 0) ? false : true;
    }

    public static void SetMasterSoundActive(bool on)
    {
        PlayerPrefs.SetInt("master_sound", (on) ? 1 : 0);
    }

    public void PlayFx(int id)
    {
        Debug.LogError("PLAYFX: " + id);
        // Ids outside the effects array are ignored.
        if (id >= 0 && id < effects.Length)
        {
            Debug.LogError("PLAYFX IF: " + id);
            if (IsEffectsActive())
            {
                effects[id].Play();
                Debug.LogError("PLAYFX IF 2: " + id);
            }
        }
    }

    public void PlayMusic(int id)
    {
        if (id >= 0 && id < musics.Length)
        {
            if (IsMusicActive())
            {
                musics[id].Play();
            }
            else
            {
                // With music off, the requested track is stopped instead of played.
                musics[id].Stop();
            }
        }
    }

    public void PlayFx(int id, float time)
    {
        if (id >= 0 && id < effects.Length)
        {
            if (IsEffectsActive())
            {
                effects[id].PlayDelayed(time);
            }

        }
    }

    public void PlayFx(string soundName)
    {
        if (!IsEffectsActive())
        {
            return;
        }


        Transform soundT = transform.Find(soundName);

        if (soundT)
        {
            soundT.GetComponent<AudioSource>().Play();
        }
        else
        {
            PlayResourceFX(soundName);
        }
    }

    public void PlayFx(string soundName, float time)
    {

        if (!IsEffectsActive())
        {
            return;
        }


        Transform soundT = transform.Find(soundName);

        if (soundT)
        {
            soundT.GetComponent<AudioSource>().PlayDelayed(time);
        }
        else
        {
            PlayResourceFX(soundName, time);
        }



    }

    public void PlayResourceFX(string soundName)
    {

        // All resource sounds share one AudioSource, so loading a new clip replaces whatever was
        // playing.
        audioSource.clip = Resources.Load(soundName) as AudioClip;
        audioSource.Play();

    }

    public void StopResourceFX(string soundName)
    {

        // Stop acts on the shared source, so it halts whatever resource clip is current.
        audioSource.clip = Resources.Load(soundName) as AudioClip;
        audioSource.Stop();

    }

    public void SetPitchFX(string soundName, float pitch)
    {
        audioSource.clip = Resources.Load(soundName) as AudioClip;
        // Pitch is set on the shared source, so it also applies to later resource sounds.
        audioSource.pitch = pitch;
    }

    public void PlayResourceFX(string soundName, float time)
    {

        audioSource.clip = Resources.Load(soundName) as AudioClip;

        audioSource.PlayDelayed(time);

    }

    private void ActivaPorPrimeraVez()
    {
        // Runs only on the first launch, while the marker key is absent. It then turns master,
        // effects and music on and writes the marker, so later launches keep the user's choices.
        if (!PlayerPrefs.HasKey("sound_unset"))
        {
            PlayerPrefs.SetInt("master_sound", 1);
            PlayerPrefs.SetInt("sound_effects", 1);
            PlayerPrefs.SetInt("sound_music", 1);
            PlayerPrefs.SetInt("sound_unset", 1);
        }
    }
}
