using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays Music on its two audiosources.
/// </summary>
public class MusicPlayerScript : MonoBehaviour
{
    private AudioSource areaMusicSource;
    private AudioSource battleMusicSource;
    [SerializeField] private float changeToBattleTimer = 0.5f; // How long it takes for battle music to fade in.
    [SerializeField] private float changeToAreaTimer = 3;   // How long it takes for the music to fade back to normal.
    
    /// <summary>
    /// Peak volumes each track fades to; every fade scales between 0 and these values.
    /// </summary>
    [SerializeField] private float areaMusicNormalizedVolume = 0.5f;
    [SerializeField] private float battleMusicNormalizedVolume = 0.5f;

    /// <summary>
    /// Sets audio sources.
    /// </summary>
    void Awake()
    {
        areaMusicSource = transform.Find("Area Music Source").GetComponent<AudioSource>();
        battleMusicSource = transform.Find("Battle Music Source").GetComponent<AudioSource>();
        areaMusicSource.volume = areaMusicNormalizedVolume;
        // Both sources play from the start with battle muted, so a fade only has to change
        // volumes.
        battleMusicSource.volume = 0f;
        areaMusicSource.Play();
        battleMusicSource.Play();
    }

    /// <summary>
    /// Stops the area music and changes it to the <paramref name="newClip"/>, then sets it to its normal volume.
    /// </summary>
    /// <param name="newClip">New background music.</param>
    public void ChangeAreaMusicClip(AudioClip newClip)
    {
        // Stop without Play: the new clip stays silent until PlayAreaMusic is called.
        areaMusicSource.Stop();
        areaMusicSource.clip = newClip;
        areaMusicSource.volume = areaMusicNormalizedVolume;
    }

    /// <summary>
    /// Plays area music source.
    /// </summary>
    public void PlayAreaMusic()
    {
        areaMusicSource.Play();
    }

    /// <summary>
    /// Stops both the area and the battle music.
    /// </summary>
    public void SilenceAllMusic()
    {
        areaMusicSource.Stop();
        battleMusicSource.Stop();
    }

    /// <summary>
    /// Transitions the music to the <paramref name="newAreaMusic"/> track.
    /// </summary>
    /// <param name="newAreaMusic">AudioClip for a new song to play.</param>
    public IEnumerator ChangeToAreaMusic(AudioClip newAreaMusic)
    {
        areaMusicSource.clip = newAreaMusic;
        areaMusicSource.Play();
        float timer = 0;
        while (timer < changeToAreaTimer)
        {
            // Progress runs from 0 toward 1; with changeToAreaTimer at 3 and 1.5 seconds gone,
            // area is at 0.25 and battle at 0.25.
            float progress = timer / changeToAreaTimer;
            areaMusicSource.volume = progress * areaMusicNormalizedVolume;
            battleMusicSource.volume = (1 - progress) * battleMusicNormalizedVolume;
            // Scaled time, so a fade pauses while Time.timeScale is 0.
            timer += Time.deltaTime;
            yield return null;
        }
        // The loop exits before progress reaches 1, so final volumes are set exactly here.
        areaMusicSource.volume = areaMusicNormalizedVolume;
        battleMusicSource.volume = 0f;
    }

    /// <summary>
    /// Fades out the area music while fading in the <paramref name="newBattleMusic"/> track.
    /// </summary>
    /// <param name="newBattleMusic">AudioClip for the battle song to play.</param>
    public IEnumerator ChangeToBattleMusic(AudioClip newBattleMusic)
    {
        // Restarts the battle clip from the beginning each time a fight starts.
        battleMusicSource.clip = newBattleMusic;
        battleMusicSource.Play();
        float timer = 0;
        while (timer < changeToBattleTimer)
        {
            float progress = timer / changeToBattleTimer;
            areaMusicSource.volume = (1 - progress) * areaMusicNormalizedVolume;
            battleMusicSource.volume = progress * battleMusicNormalizedVolume;
            timer += Time.deltaTime;
            yield return null;
        }
        areaMusicSource.volume = 0f;
        battleMusicSource.volume = battleMusicNormalizedVolume;
    }

    /// <summary>
    /// Fades only the battle track; area volume is left as it is.
    /// </summary>
    public IEnumerator DropBattleMusic()
    {
        float timer = 0;
        while (timer < changeToAreaTimer)
        {
            float progress = timer / changeToAreaTimer;
            battleMusicSource.volume = (1 - progress) * battleMusicNormalizedVolume;
            timer += Time.deltaTime;
            yield return null;
        }
        battleMusicSource.volume = 0f;
    }
}
