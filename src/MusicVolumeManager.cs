/*
 * Sets its AudioSource volume once from the saved musicVolume value, default 1, then removes
 * itself.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicVolumeManager : MonoBehaviour
{
    private AudioSource source;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
    }
    private void Start()
    {
        source.volume = PlayerPrefs.GetFloat("musicVolume", 1f);
        Destroy(this);
    }
}
