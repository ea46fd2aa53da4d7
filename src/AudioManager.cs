// Plays the game's sound effects and looping background music, honouring the sound and music settings.
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
    private AudioSource soundSource;
    private AudioSource musicSource;

    AudioSource Sound
    {
        get
        {
            if (soundSource == null)
                soundSource = gameObject.AddComponent<AudioSource>();
            return soundSource;
        }
    }

    AudioSource Music
    {
        get
        {
            if (musicSource == null)
                musicSource = gameObject.AddComponent<AudioSource>();
            return musicSource;
        }
    }

    public void PlaySound(AudioClip clip)
    {
        if (clip == null || Commondata.game_sound == 0)
            return;
        Sound.PlayOneShot(clip);
    }

    public void PlayMusic(AudioClip clip, float volume = 1f)
    {
        if (clip == null)
            return;
        Music.clip = clip;
        Music.loop = true;
        Music.volume = volume;
        Music.Play();
        // With music off the track waits paused, so UnpauseMusic starts it when music is turned on.
        if (Commondata.game_music == 0)
            Music.Pause();
    }

    public void stopMusic()
    {
        Music.Stop();
    }

    public void PauseMusic()
    {
        Music.Pause();
    }

    public void UnpauseMusic()
    {
        if (Commondata.game_music == 0)
            return;
        Music.UnPause();
        // A track stopped (by the music slider) starts again.
        if (!Music.isPlaying)
            Music.Play();
    }
}
