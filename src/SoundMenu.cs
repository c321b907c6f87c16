/*
 * Keeps one menu music source alive across scene loads. It disables and rewinds the source in
 * gameplay scenes, and can lower the volume, restore it after a delay, or mute it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundMenu : MonoBehaviour
{
    private float currentMusicTime;

    public AudioSource audio;

    private float musicVolume = -1;

    public static SoundMenu instance = null;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    private void OnLevelWasLoaded(int lvl)
    {
        string activeScene = SceneManager.GetActiveScene().name;
        // Game, Loading and Tutorial scenes stop the music; other scenes re-enable it only if
        // SoundManager reports music as active.
        if (activeScene.Equals("Game") || activeScene.Equals("Loading") || activeScene.Equals("Tutorial"))
        {

            audio.enabled = false;
            audio.time = 0;
        }
        else
        {
            if (SoundManager.IsMusicActive())
                audio.enabled = true;
        }
    }

    public void ReduceMusicVolume(float secs = -1)
    {
        // A second call before restoring keeps the volume saved by the first, so restoring gives
        // the original volume back.
        if (musicVolume < 0)
            musicVolume = audio.volume;
        audio.volume = musicVolume * 0.2f;
        if (secs > 0)
        {
            Invoke("RestoreMusicVolume", secs);
        }
    }

    public void RestoreMusicVolume()
    {
        // Without a reduce before it there is nothing to restore.
        if (musicVolume < 0)
            return;
        audio.volume = musicVolume;
        musicVolume = -1;
    }


    public void Mute(bool on)
    {
        if (on)
            audio.enabled = false;
        else
            audio.enabled = true;
    }
}
