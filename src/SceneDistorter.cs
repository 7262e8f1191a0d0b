/*
 * Steps the post-processing look and the background music through numbered distortion levels.
 * Start caches five overrides from the volume profile. Distort starts a coroutine that moves each
 * override from its current value to the target level's value over fadeDuration, while fading the
 * current level's track out and the target level's track in. ResetDistortion stops any fade and
 * snaps everything back to level zero. currentDistortion indexes bgms and changes only when a fade
 * ends or on reset.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class SceneDistorter : MonoBehaviour
{
    [Header("Object References")]
    public Volume volume;
    /// <summary>
    /// Indexed by level number, so every level passed to Distort needs a track here.
    /// </summary>
    public AudioSource[] bgms;

    [Header("Distortion")]
    public int numberOfLevels = 4;
    public float fadeDuration = 1.0f;

    [Header("Film Grain")]
    [Range(0f, 1f)]public float startIntensityFILMGR;
    [Range(0f, 1f)]public float endIntensityFILMGR;

    [Header("Color Adjustments")]
    [Range(-100f, 100f)] public int startSaturationCOLADJ;
    [Range(-100f, 100f)] public int endSaturationCOLADJ;

    [Header("Panini Projection")]
    [Range(0f, 1f)]public float startDistancePANINI;
    [Range(0f, 1f)]public float endDistancePANINI;

    [Header("Chromatic Aberration")]
    [Range(0f, 1f)]public float startIntensityABER;
    [Range(0f, 1f)]public float endIntensityABER;

    [Header("Lens Distortion")]
    [Range(-1f, 1f)]public float startIntensityLENS;
    [Range(-1f, 1f)]public float endIntensityLENS;

    public int currentDistortion = 0;

    /// <summary>
    /// Filled by Start through TryGet; they stay null if the profile has no such override, which
    /// ResetDistortion checks for.
    /// </summary>
    FilmGrain filmGrain;
    ColorAdjustments colorAdjustments;
    PaniniProjection paniniProjection;
    ChromaticAberration chromaticAberration;
    LensDistortion lensDistortion;

    void Start()
    {
        volume.profile.TryGet(out filmGrain);
        volume.profile.TryGet(out colorAdjustments);
        volume.profile.TryGet(out paniniProjection);
        volume.profile.TryGet(out chromaticAberration);
        volume.profile.TryGet(out lensDistortion);
    }

    public void Distort(int targetLevel)
    {
        // Each call starts its own coroutine, and an earlier fade keeps running alongside it.
        StartCoroutine(CrossFadeTo(targetLevel));
    }

    private IEnumerator CrossFadeTo(int targetLevel)
    {
        // Asking for the current level changes neither the look nor the music.
        if(currentDistortion == targetLevel)
        {
            print("same -> yielding break...");
            yield break;
        }
        if (bgms[currentDistortion].volume <= 0)
            Debug.Log("Already no volume...");

        float FILMGRstartIntensity = filmGrain.intensity.value;
        // With start 0, end 1, numberOfLevels 4 and targetLevel 2, the target is 0 + 2 * 1 / 3 =
        // 0.667.
        float FILMGRtargetIntensity = startIntensityFILMGR + (targetLevel * (endIntensityFILMGR - startIntensityFILMGR) / (numberOfLevels-1));

        float COLADJstartSaturation = colorAdjustments.saturation.value;
        // These are all ints, so the division truncates: with start 0, end -100, four levels and
        // level 1, the target is 1 * -100 / 3 = -33.
        float COLADJtargetSaturation = startSaturationCOLADJ + (targetLevel * (endSaturationCOLADJ - startSaturationCOLADJ) / (numberOfLevels-1));

        float PANINIstartDistance = paniniProjection.distance.value;
        float PANINItargetDistance = startDistancePANINI + (targetLevel * (endDistancePANINI - startDistancePANINI) / (numberOfLevels-1));

        float ABERstartIntensity = chromaticAberration.intensity.value;
        float ABERtargetIntensity = startIntensityABER + (targetLevel * (endIntensityABER - startIntensityABER) / (numberOfLevels-1));

        float LENSstartIntensity = lensDistortion.intensity.value;
        float LENStargetIntensity = startIntensityLENS + (targetLevel * (endIntensityLENS - startIntensityLENS) / (numberOfLevels-1));

        float timeRemaining = fadeDuration;
        while (timeRemaining > 0)
        {
            float t = 1 - (timeRemaining / fadeDuration);

            bgms[currentDistortion].volume = Mathf.Lerp(1f, 0f, t);
            bgms[targetLevel].volume = Mathf.Lerp(0f, 1f, t);

            filmGrain.intensity.value = Mathf.Lerp(FILMGRstartIntensity, FILMGRtargetIntensity, t);
            colorAdjustments.saturation.value = Mathf.Lerp(COLADJstartSaturation, COLADJtargetSaturation, t);
            paniniProjection.distance.value = Mathf.Lerp(PANINIstartDistance, PANINItargetDistance, t);
            chromaticAberration.intensity.value = Mathf.Lerp(ABERstartIntensity, ABERtargetIntensity, t);
            lensDistortion.intensity.value = Mathf.Lerp(LENSstartIntensity, LENStargetIntensity, t);

            // Time.deltaTime is scaled, so the fade stalls while Time.timeScale is zero.
            timeRemaining -= Time.deltaTime;
            yield return null;
        }

        // The loop can end before t reaches 1, so every value snaps to its exact target here.
        bgms[currentDistortion].volume = 0;
        bgms[targetLevel].volume = 1;
        filmGrain.intensity.value = FILMGRtargetIntensity;
        colorAdjustments.saturation.value = COLADJtargetSaturation;
        paniniProjection.distance.value = PANINItargetDistance;
        chromaticAberration.intensity.value = ABERtargetIntensity;
        lensDistortion.intensity.value = LENStargetIntensity;

        // Set only at the end, so during a fade this still names the old level.
        currentDistortion = targetLevel;
    }

    public void ResetDistortion()
    {
        // Stops a running fade first so that it cannot overwrite the reset values on its next
        // frame.
        StopAllCoroutines();

        if (filmGrain != null) filmGrain.intensity.value = startIntensityFILMGR;
        if (colorAdjustments != null) colorAdjustments.saturation.value = startSaturationCOLADJ;
        if (paniniProjection != null) paniniProjection.distance.value = startDistancePANINI;
        if (chromaticAberration != null) chromaticAberration.intensity.value = startIntensityABER;
        if (lensDistortion != null) lensDistortion.intensity.value = startIntensityLENS;

        // Track 0 plays at full volume and all others are silent, matching level 0.
        for (int i = 0; i < bgms.Length; i++) bgms[i].volume = (i == 0) ? 1f : 0f;

        currentDistortion = 0;
    }
}
