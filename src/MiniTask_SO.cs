/*
 * Data asset for one mini task, created from the editor's asset menu; the task code looks each one
 * up by taskName in MiniTask_Manager's miniTasks list.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Mini Task", menuName = "Mini Task")]
public class MiniTask_SO : ScriptableObject
{
    public Sprite sadSprite;
    public Sprite happySprite;
    public string taskDescription = string.Empty;
    public string taskName = string.Empty;
    public string npcName = string.Empty;
    /// <summary>
    /// This is mutable asset state: the loop test expects it to be set when the task is finished
    /// and cleared again once the round rewinds.
    /// </summary>
    public bool isTaskFinished = false;
    [Tooltip("Adjusts the Item need to complete the Task")]
    public string taskObject;
    public string falseObject;
    [Tooltip("It will appear after the character pickup the task item ")]
    public string finalizeTask = string.Empty;
    public string diaStringTrue = string.Empty;
    public string diaStringFalse = string.Empty;
}
