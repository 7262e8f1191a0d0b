/*
 * Manages the task notepad: active tasks drawn as UI rows under taskParent, a list of finished
 * tasks, and a panel that slides between its starting position and targetPosition when Q is
 * pressed. AddTask and RemoveTask change activeTask and rebuild the rows, and each rebuild
 * enforces maxTaskCount. finishTask marks a row as done, moves the task to finishedTask and
 * unlocks the next audio. Start hands the task list to GameManager, so GameManager.Instance must
 * already exist by then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;


public class MiniTask_Manager : MonoBehaviour
{
    public List<MiniTask_SO> miniTasks;
    /// <summary>
    /// Maps each task to the row currently drawn for it. finishTask only acts on tasks present
    /// here.
    /// </summary>
    private Dictionary<MiniTask_SO, GameObject> currentTaskAndTheirObjects = new Dictionary<MiniTask_SO, GameObject>();
    public List<MiniTask_SO> activeTask = new List<MiniTask_SO>();
    public List<MiniTask_SO> finishedTask = new List<MiniTask_SO>();
    [Header("UI Elements")]
    [SerializeField] private GameObject taskPrefab;
    [SerializeField] private RectTransform taskParent;
    [SerializeField] private Button notePadButton;
    [SerializeField] private RectTransform NotePadTrasnform;
    [SerializeField] public RectTransform targetPosition;
    private List<GameObject> playersInventory;
    private Vector3 startPosition;
    public bool isOpened = false;
    [Range(1, 8)] public int maxTaskCount = 2;
    [Range(50, 150)] public int spacing = 10;
    public int openingSpeed;
    private Coroutine notepadCoroutine;
    public static MiniTask_Manager Instance { get; private set; }

    #region instance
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
    void Start()
    {
        // Recorded once as the closed position that NotePad slides back to.
        startPosition = NotePadTrasnform.position;
        // Returns at once while playersInventory is null.
        CheckInventory();
        GameManager.Instance.setDicForTasks();
    }

    void Update()
    {
        if (Keyboard.current.qKey.wasPressedThisFrame)
        {
            NotePad();
        }
    }

  
    private void CreateTaskObjects()
    {
        // Destroy takes effect at the end of the frame, so the old rows still exist as children
        // while the new ones are added.
        foreach (Transform child in taskParent.transform)
        {
            Destroy(child.gameObject);
        }
        // Only the first maxTaskCount active tasks get rows, stacked downward spacing units apart.
        // With spacing 100, the rows sit at 0, -100 and -200.
        for (int i = 0; i < maxTaskCount && i < activeTask.Count; i++)
        {
            GameObject taskObject = Instantiate(taskPrefab);
            taskObject.transform.SetParent(taskParent, false);
            currentTaskAndTheirObjects[activeTask[i]] = taskObject;
            taskObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -(i * spacing));
            TextMeshProUGUI[] texts = taskObject.GetComponentsInChildren<TextMeshProUGUI>();
            // The first TextMeshProUGUI child found holds the name and the second holds the
            // description. A prefab with fewer than two gets no text.
            if (texts.Length >= 2)
            {
                texts[0].text = activeTask[i].taskName;
                texts[1].text = activeTask[i].taskDescription;
            }
        }
        // When too many tasks are active, checkMaxActiveTaskCount removes one through RemoveTask,
        // which calls back into this method for another rebuild.
        checkMaxActiveTaskCount();
    }
    public void AddTask(MiniTask_SO task)
    {
        if (task == null) { Debug.LogWarning("Tried to add null task."); return; }
        // Only tasks from miniTasks are accepted, and each one can be active only once.
        if (!miniTasks.Contains(task))
        {
            Debug.LogWarning("Task not found in miniTasks: " + task.name);
            return;
        }
        if (activeTask.Contains(task))
        {
            Debug.Log("Task already active: " + task.name);
            return; // prevent duplicates
        }

        activeTask.Add(task);
        CreateTaskObjects();
    }

    public void RemoveTask(MiniTask_SO task)
    {
        if (activeTask.Contains(task))
        {
            activeTask.Remove(task);
            currentTaskAndTheirObjects.Remove(task);
        }
        CreateTaskObjects(); }
    private void CheckInventory()
    {
        if (playersInventory == null)
        {
            return;
        }
        foreach (var task in currentTaskAndTheirObjects.Keys)
        {
            foreach (var item in playersInventory)
            {
                if (item.name == task.taskObject)
                {
                    Debug.Log("Task item found in inventory: " + task.taskName);
                    finishTask(task); 

                }
            }
        }
    }
    private void FinalizeTheTask(MiniTask_SO task)
    {
        TextMeshProUGUI[] texts = currentTaskAndTheirObjects[task].GetComponentsInChildren<TextMeshProUGUI>();
        if (texts.Length >= 2)
        {
            texts[0].text = task.finalizeTask;
            texts[1].text = "";
        }
        else if (texts.Length == 1)
        {
            texts[0].text = task.finalizeTask;
        }
    }
    public void NotePad()
    {
        // Stopping the running slide keeps two coroutines from moving the panel at once.
        if (notepadCoroutine != null)
        {
            StopCoroutine(notepadCoroutine);
        }

        // Starting from the current position lets a press during a slide reverse it smoothly.
        Vector3 fromPos = NotePadTrasnform.position;
        // The target is chosen from the state before the toggle below.
        Vector3 toPos = isOpened ? startPosition : targetPosition.position;
        notepadCoroutine = StartCoroutine(LerpNotePad(fromPos, toPos));
        isOpened = !isOpened;
        if (isOpened)
        {
            CreateTaskObjects();
        }
    }
    
    private void checkMaxActiveTaskCount()
    {
        if (activeTask.Count > maxTaskCount)
        {
            // Removes the entry at index maxTaskCount - 1. With maxTaskCount 2 and three active
            // tasks, that is the second one.
            RemoveTask(activeTask[maxTaskCount - 1]);

        }
    }
 
    public void finishTask(MiniTask_SO task)
    {
       if (currentTaskAndTheirObjects.ContainsKey(task))
        {
            var taskObject = currentTaskAndTheirObjects[task];
            // Child objects are found by these exact names. A missing one is skipped, with a
            // warning only for the completed checkbox.
            Transform checkBox = taskObject.transform.Find("ChekcBox");
            Transform checkBoxEmpty = taskObject.transform.Find("ChekcBoxEmpty");
            if (checkBoxEmpty != null)
            {
                checkBoxEmpty.gameObject.SetActive(false); // Hide the "not completed" checkbox
            } 
            
            if (checkBox != null)
            {
                checkBox.gameObject.SetActive(true); // Show the "completed" checkbox
            }
            else
            {
                Debug.LogWarning("CheckBox not found in task UI object.");
            }
            TextMeshProUGUI[] texts = taskObject.GetComponentsInChildren<TextMeshProUGUI>();
            // The task leaves activeTask but keeps its row until the next rebuild, which no longer
            // draws it.
            activeTask.Remove(task);
            if (texts.Length >= 1)
            {
                texts[0].text = task.taskName ?? ""; // Update main task text
                texts[0].color = Color.gray; // Set the text color to gray to indicate completion
            }
            if (texts.Length >= 2)
            {
                texts[1].text = ""; // Clear any description or sub-task
            }
            // Keeps finishedTask free of duplicates when a task is finished more than once.
            if (!finishedTask.Contains(task))
            {
                finishedTask.Add(task);
            }
            task.isTaskFinished = true;
            AudioManager.Instance.UnlockNextAudio();
        }
    }

    private IEnumerator LerpNotePad(Vector3 fromPos, Vector3 toPos)
    {
        float elapsedTime = 0;
        // For example, an openingSpeed of 4 gives a 0.25-second slide.
        float duration = 1f / openingSpeed;
        while (elapsedTime < duration)
        {
            NotePadTrasnform.position = Vector3.Lerp(fromPos, toPos, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // Snaps to the target, since the loop ends before the interpolation reaches 1.
        NotePadTrasnform.position = toPos;
    }
}
