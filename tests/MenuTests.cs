/*
 * Drives the menu, loading and credits scenes with mouse position, clicks, slider and field edits.
 * The tests check hover styling, the fade into loading, camera glides between views, saved
 * settings and the scene changes that follow. Settings passed to Play.Scene as pairs stand for
 * saved values, and the sliders show them as soon as the menu loads.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void HoveredButtonTurnsBoldAndPlayFadesToLoading()
    {
        Play.Scene(0);
        // The mouse is placed on the Play label's screen point. One short wait lets the hover turn
        // that label bold while Quit stays normal.
        Vector3 play = Camera.main.WorldToScreenPoint(GameObject.Find("Play").transform.position);
        Mouse.current.position.value = new Vector2(play.x, play.y);
        Play.Do("wait 0.1");
        Assert.Equal(FontStyles.Bold, Play.Find<TextMeshPro>("Play").fontStyle);
        Assert.Equal(FontStyles.Normal, Play.Find<TextMeshPro>("Quit").fontStyle);

        // Half a second into the fade the overlay is partly opaque, and about a second after the
        // click the Loading scene is active.
        Play.Do("click Play", "wait 0.5");
        Assert.InRange(Play.Find<Image>("Fade").color.a, 0.3f, 0.7f);
        Play.Do("wait 0.52");
        Assert.Equal("Loading", Play.SceneName);
    }

    [Fact]
    public void SettingsAndBackGlideTheCameraAndClickAtTheSavedVolume()
    {
        // The click sound plays at the saved main volume of 0.4, and the sound object is gone
        // within 1.5 seconds.
        Play.Scene(0, ("mainVolume", 0.4f));
        Play.Do("click Settings", "wait 0.02");
        AudioSource sound = Play.Find<AudioSource>("Sound");
        Assert.True(sound.isPlaying);
        Assert.Equal(0.4f, sound.volume);
        Play.Do("wait 0.5");
        Assert.Equal(GameObject.Find("SettingsView").transform.position, Camera.main.transform.position);
        Play.Do("wait 1");
        Assert.Null(GameObject.Find("Sound"));

        Play.Do("click Back", "wait 0.5");
        Assert.Equal(GameObject.Find("MainView").transform.position, Camera.main.transform.position);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        bool quit = false;
        // The handler is subscribed before the click, so the flag shows that the Quit button asked
        // the application to quit.
        Application.quitting += () => quit = true;
        Play.Scene(0);
        Play.Do("click Quit");
        Assert.True(quit);
    }

    [Fact]
    public void SettingsShowSavedValuesApplySavesAndResetRestoresDefaults()
    {
        Play.Scene(0, ("mouseSensitivity", 30f), ("mainVolume", 0.5f), ("musicVolume", 0.2f));
        Assert.Equal(new[] { 30f, 0.5f, 0.2f }, new[] { "MouseSensitivity", "MainVolume", "MusicVolume" }.Select(n => Play.Find<Slider>(n).value));

        // Apply writes the preferences, where the changed music volume appears as musicVolume=0.7.
        // Reset brings the sliders back to 10, 1 and 1. The last check cannot tell a saved 1 from
        // a missing key, because its fallback is also 1.
        Play.Do("click Settings", "wait 0.5", "set MusicVolume 0.7", "click Apply");
        Assert.Contains("musicVolume=0.7", System.IO.File.ReadAllText("PlayerPrefs.txt"));

        Play.Do("click Reset");
        Assert.Equal(new[] { 10f, 1f, 1f }, new[] { "MouseSensitivity", "MainVolume", "MusicVolume" }.Select(n => Play.Find<Slider>(n).value));
        Assert.Equal(1f, PlayerPrefs.GetFloat("musicVolume", 1f));
    }

    [Fact]
    public void SliderAndInputFieldFollowEachOther()
    {
        Play.Scene(0);
        // The slider and its field mirror each other: setting the slider to 0.25 shows "0.25" in
        // the field, and typing 0.75 in the field moves the slider.
        Play.Do("set MainVolume 0.25");
        Assert.Equal("0.25", Play.Find<TMP_InputField>("MainVolumeField").text);
        Play.Do("set MainVolumeField 0.75");
        Assert.Equal(0.75f, Play.Find<Slider>("MainVolume").value);
    }

    [Fact]
    public void LoadingShowsProgressThenLoadsTheOffice()
    {
        // The load advances 0.3 per frame up to 0.9, and the bar and percentage show progress
        // scaled by 1/0.9. So after one step 0.3 reads 33.3, and a few frames later the Office is
        // loaded.
        Play.Scene(1);
        Play.Do("wait 0.02");
        Assert.InRange(Play.Find<Slider>("ProgressBar").value, 0.3f, 0.4f);
        Assert.StartsWith("33.3", Play.Find<TextMeshProUGUI>("Percentage").text);
        Play.Do("wait 0.1");
        Assert.Equal("Office", Play.SceneName);
    }

    [Fact]
    public void CreditsScrollWithTheMusicThenReturnToMenu()
    {
        Play.Scene(4);
        // The credits text rises while the music plays, and about six seconds in the menu is
        // loaded again.
        Play.Do("wait 2");
        float y = Play.Find<RectTransform>("CreditsText").anchoredPosition.y;
        Play.Do("wait 2");
        Assert.InRange(y, 1f, Play.Find<RectTransform>("CreditsText").anchoredPosition.y - 1f);
        Play.Do("wait 2.1");
        Assert.Equal("Menu", Play.SceneName);
    }
}
