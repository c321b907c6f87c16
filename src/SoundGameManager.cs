/*
 * Plays, stops and re-pitches sounds for a scene. Each named effect is looked up first as a child
 * of this object with its own AudioSource. If no such child exists, the call goes to the
 * persistent SoundManager, which loads the clip from Resources onto its single shared source. Each
 * effect call returns early when effects are off, and PlayMusic returns early when music is off.
 */
using UnityEngine;

public class SoundGameManager : MonoBehaviour{
    public AudioSource[] effects;
    public AudioSource[] musics;

    public void PlayMusic(int id)
    {
        if (!SoundManager.IsMusicActive())
        {
            return;
        }

        // An out-of-range music id is ignored instead of throwing.
        if (id < 0 || id >= musics.Length)
        {
            return;
        }

        musics[id].Play();
    }

    public void PlayFx(string soundName)
    {

        if (!SoundManager.IsEffectsActive())
        {
            return;
        }

        // Transform.Find matches a direct child name or a slash-separated path, not a name
        // anywhere deeper in the hierarchy.
        Transform soundT = transform.Find(soundName);

        if (soundT)
        {
            soundT.GetComponent<AudioSource>().Play();
        }
        else
        {
            SoundManager.instance.PlayResourceFX(soundName);
        }
    }

    public void StopFx(string soundName)
    {

        if (!SoundManager.IsEffectsActive())
        {
            return;
        }

        Transform soundT = transform.Find(soundName);

        if (soundT)
        {
           soundT.GetComponent<AudioSource>().Stop();
        }
        else
        {
            SoundManager.instance.StopResourceFX(soundName);
        }
    }

    public void SetPitch(string soundName, float pitch)
    {
        if (!SoundManager.IsEffectsActive())
        {
            return;
        }

        Transform soundT = transform.Find(soundName);

        if (soundT)
        {
            soundT.GetComponent<AudioSource>().pitch = pitch;
        }
        else
        {
            SoundManager.instance.SetPitchFX(soundName, pitch);
        }
    }

    public void PlayFx(string soundName, float time)
    {

        if (!SoundManager.IsEffectsActive())
        {
            return;
        }

        Transform soundT = transform.Find(soundName);

        if (soundT)
        {
            // The time argument is a delay in seconds before playback starts.
            soundT.GetComponent<AudioSource>().PlayDelayed(time);
        }
        else
        {
            SoundManager.instance.PlayResourceFX(soundName, time);
        }
    }


}
