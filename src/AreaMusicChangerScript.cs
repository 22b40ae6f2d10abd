/*
 * Hands this area's clip to the object tagged Music Player and plays it, finding that object in
 * Awake so that Start can use it.
 */
using UnityEngine;

public class AreaMusicChangerScript : MonoBehaviour
{
    [SerializeField] private AudioClip areaMusic;
    private MusicPlayerScript musicPlayerScript;

    private void Awake()
    {
        musicPlayerScript = GameObject.FindWithTag("Music Player").GetComponent<MusicPlayerScript>();
    }

    private void Start()
    {
        musicPlayerScript.ChangeAreaMusicClip(areaMusic);
        musicPlayerScript.PlayAreaMusic();
    }
}
