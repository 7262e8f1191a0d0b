/*
 * Runs a 180-second round. Update counts down on unscaled time, shows the time as mm:ss and raises
 * a SceneDistorter through three levels as time passes. When the time reaches zero, it rewinds and
 * resets the loop. It also keeps a count of freed NPCs, which TriggerWinGame checks. A
 * name-to-task lookup is filled by MiniTask_Manager in its Start through this singleton.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private readonly float roundTimeInSeconds = 180f;
    private Dictionary<string, MiniTask_SO> dicNpctasks = new Dictionary<string, MiniTask_SO>();
    public TextMeshProUGUI timer;
    bool playingGame = true;
    private int npcsFreed;
    public Rewinder rewinder;
    public SceneDistorter distorter;
	public EndOfTime endOfTime;
    private int numLoopsPassed = 0;
    private float timeRemaining;

    #region instance
    public static GameManager Instance { get; private set; }

    /// <summary>
    /// Keeps one instance: a later copy destroys its own GameObject before it can replace Instance.
    /// </summary>
    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }
    #endregion
    /// <summary>
    /// Dictionary.Add throws if two tasks share a taskName, or if this runs twice without the
    /// dictionary being cleared.
    /// </summary>
    public void setDicForTasks()
    {
        foreach (var task in MiniTask_Manager.Instance.miniTasks)
        {
            task.isTaskFinished = false;
            dicNpctasks.Add(task.taskName, task);
        }
    }
    public MiniTask_SO GetTask(string npcName)
    {
        // Throws KeyNotFoundException for a name that was never added.
        return dicNpctasks[npcName];
    }

    void Start()
    {
        timeRemaining = roundTimeInSeconds;
    }

    public void ResetLoopState()
    {
        npcsFreed = 0;
        playingGame = true;
        timeRemaining = roundTimeInSeconds;
    }

    public void FreeNPC()
    {
        npcsFreed += 1;
        Debug.Log("npc freed: " + npcsFreed.ToString());
    }

    public int NPCFreed()
    {
        return npcsFreed;
    }
    public void TriggerWinGame()
    {
        if (npcsFreed >= 4 )
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("BossCutscene");
            Debug.Log("Game Won!");
        }
    }
    public void IncrementLoop()
    {
        numLoopsPassed += 1;
    }

    private IEnumerator GameOver()
    {
        yield return new WaitUntil(() => true);
        IncrementLoop();
        Rewind();
        ResetLoopState();
    }

    public void Rewind()
    {
        if (rewinder) rewinder.Rewind();
    }

    void Update()
    {
        if (playingGame)
        {
            // Uses unscaled time, so the countdown keeps running when Time.timeScale is changed.
            timeRemaining -= Time.unscaledDeltaTime;
            if (timeRemaining <= 0)
            {
                timer.text = $"00:00";
                playingGame = false;
                StartCoroutine(GameOver());
                return;
            }

            // For example, 125.4 seconds left shows as 02:05.
            timer.text = System.TimeSpan.FromSeconds(timeRemaining).ToString(@"mm\:ss");

            if (timeRemaining <= 5)
            {
                endOfTime.startText();
            }

            int currentDistortion = distorter.currentDistortion;
            // With 180 seconds, the levels start below 135, 90 and 45 seconds. The
            // currentDistortion checks make each level's Distort call happen once, and at most one
            // level is applied per frame.
            if (timeRemaining < roundTimeInSeconds * 3f / 4 && currentDistortion < 1)
            {
                distorter.Distort(1);
            }
            else if (timeRemaining < roundTimeInSeconds / 2 && currentDistortion < 2)
            {
                distorter.Distort(2);
            }
            else if (timeRemaining < roundTimeInSeconds / 4 && currentDistortion < 3)
            {
                distorter.Distort(3);
            }
        }
    }
}
