/*
 * Sets its AudioSource volume once from the saved mainVolume value, default 1, then removes
 * itself.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MainVolumeManager : MonoBehaviour
{
    private AudioSource source;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
    }
    private void Start()
    {
        source.volume = PlayerPrefs.GetFloat("mainVolume", 1f);
        Destroy(this);
    }
}
