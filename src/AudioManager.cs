/*
 * Keeps one scene-wide instance that applies the saved master volume and fades the listed NPC
 * music sources in one at a time, in list order, on each unlock request.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance { get; private set; }
    
    public List<AudioSource> npcMusics;
    int currentIndex = 0;

    private void Awake()
    {
        // Verify singleton
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    void Start()
    {
        // The saved volume defaults to 1 when no preference exists and is clamped to the 0..1
        // range.
        AudioListener.volume = Mathf.Clamp01(PlayerPrefs.GetFloat("mainVolume", 1f));
    }

    public void UnlockNextAudio()
    {
        if(currentIndex < npcMusics.Count)
        {
            FadeIn(currentIndex);
            // Once every source has been unlocked, further calls do nothing.
            currentIndex++;
        }
    }

    void FadeIn(int i)
    {
        DOVirtual.Float(0f, 1f, 1.0f, f =>
        {
            npcMusics[i].volume = f;
        });
    }
    
}
