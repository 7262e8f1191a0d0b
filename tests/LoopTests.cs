/*
 * Plays whole rounds through the frame loop: finishing a task, the time-driven distortion levels,
 * the end-of-time rewind, the win check, the boss cutscene and the camera pan scene. Each test
 * loads a scene by build index, drives it with timed waits and then asserts on the objects it
 * finds. The wait lengths therefore encode the timing the scenes run on, so changing a scene's
 * durations means changing these numbers.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

public class LoopTests
{
    /// <summary>
    /// Reads the on-screen countdown, which is shown as mm:ss.
    /// </summary>
    static string Timer => Play.Find<TextMeshProUGUI>("Timer").text;

    [Fact]
    public void TheRoundCountsDownDistortsAndRewindsIntoAFreshOffice()
    {
        Play.Scene(2);
        Play.Walk(1);
        Play.Do("press Interact");
        Play.Equip(1);
        Play.Walk(1);
        Play.Do("press Interact", "press Interact");
        Assert.True(MiniTask_Manager.Instance.miniTasks[0].isTaskFinished);

        var distorter = Play.Find<SceneDistorter>("SceneDistorter");
        distorter.volume.profile.TryGet(out LensDistortion lens);
        // Each 45 seconds raises the distortion by one level. Lens intensity becomes -0.2 per
        // level, so level 2 gives -0.4, and only the music track whose index matches the level
        // plays at volume 1.
        foreach (int level in new[] { 1, 2, 3 })
        {
            Play.Do("wait 45");
            Assert.Equal(level, distorter.currentDistortion);
            Assert.Equal(-0.2f * level, lens.intensity.value, 4);
            Assert.Equal(Enumerable.Range(0, 4).Select(i => i == level ? 1f : 0f), distorter.bgms.Select(b => b.volume));
        }
        // About three seconds remain on the clock here, and the end-of-time panel is already
        // showing.
        Play.Do("wait 38.3");
        Assert.Equal("00:03", Timer);
        Assert.NotNull(GameObject.Find("EndOfTimePanel"));

        // Five more seconds run out the clock. Time is frozen (timeScale 0) while the rewind
        // plays, the timer already shows the fresh round, the coffee's plane vector is back to y =
        // 1 and the display shows a captured texture.
        Play.Do("wait 5");
        Assert.Equal(0f, Time.timeScale);
        Assert.StartsWith("02:5", Timer);
        Assert.Equal(1f, Play.Find<MeshRenderer>("Coffee").material.GetVector("_ABCD_Plane").y, 3);
        Assert.NotNull(GameObject.Find("RewindIcon"));
        Assert.StartsWith("Capture", Play.Find<RawImage>("RewindDisplay").texture.name);

        // After 2.5 more seconds the rewind ends: time runs again, the clock shows 02:59 and the
        // finished task is open again.
        Play.Do("wait 2.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("02:59", Timer);
        Assert.False(MiniTask_Manager.Instance.miniTasks[0].isTaskFinished);
    }

    [Fact]
    public void TriggerWinGameLoadsTheBossCutsceneOnceFourAreFreed()
    {
        Play.Scene(2);
        // Three freed coworkers are not enough, so TriggerWinGame leaves the Office loaded. The
        // fourth one makes the same call load the boss cutscene within the next wait.
        for (int i = 0; i < 3; i++) GameManager.Instance.FreeNPC();
        GameManager.Instance.TriggerWinGame();
        Play.Do("wait 0.02");
        Assert.Equal("Office", Play.SceneName);
        GameManager.Instance.FreeNPC();
        GameManager.Instance.TriggerWinGame();
        Play.Do("wait 0.02");
        Assert.Equal("BossCutscene", Play.SceneName);
    }

    [Fact]
    public void TheBossCutsceneZoomsPlaysTheLinesTurnsToTheScaryViewThenLoadsCredits()
    {
        Play.Scene(2);
        for (int i = 0; i < 4; i++) GameManager.Instance.FreeNPC();
        GameManager.Instance.TriggerWinGame();
        // The first wait lets the cutscene load, and by 0.9 seconds in, the camera has zoomed to z
        // = -8.
        Play.Do("wait 0.02", "wait 0.9");
        Transform camera = Camera.main.transform;
        Assert.Equal(-8f, camera.position.z, 3);
        Play.Do("wait 1");
        Assert.Equal("Simon", Play.Find<TextMeshProUGUI>("SpeakerName").text);
        Assert.Equal("SimonSad", Play.Find<Image>("Portrait").sprite.name);
        Assert.NotEqual(0f, camera.position.x);
        Play.Do("wait 1.2");
        Assert.Equal("And now we quit!", Play.Find<TextMeshProUGUI>("DialogueText").text);
        Play.Do("wait 2.2");
        // The position is compared as formatted text rather than as exact floats, and the rotation
        // is compared to within a whole degree.
        Assert.Equal(new Vector3(-8.775f, 4.335f, 0f).ToString(), camera.position.ToString());
        Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(27.484f, 90f, 0f), camera.rotation), 0);
        Play.Do("wait 2");
        Assert.Equal("Credits", Play.SceneName);
    }

    [Fact]
    public void TheCameraPanMovesInTwoPhasesWithItsPausesAndLines()
    {
        // Captures console output so that the scene's printed lines can be checked; the test's
        // last line restores a standard output writer.
        var log = new StringWriter();
        System.Console.SetOut(log);
        Play.Scene(3);
        Transform camera = GameObject.Find("PanCamera").transform;
        // By 2.5 seconds phase one has moved the camera to x = 6 and printed its last line. A
        // second later the camera is partway back, and after two more seconds it rests at x = 2.
        Play.Do("wait 2.5");
        Assert.Equal(6f, camera.position.x);
        Assert.Equal("WE QUIT!", log.ToString().Split('\n').Last(l => l.Length > 0).Trim());
        Play.Do("wait 1");
        Assert.InRange(camera.position.x, 2.1f, 5.9f);
        Play.Do("wait 2");
        Assert.Equal(2f, camera.position.x);
        Assert.Contains("End of phase1", log.ToString());
        Assert.Contains("Oh, rats!\n", log.ToString());
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
    }
}
