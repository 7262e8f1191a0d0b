/*
 * Once the target NPC's task is finished, the next interaction attaches an explosion effect, and
 * the flag stops it from happening twice.
 */
using UnityEngine;

public class ComputerTask : Stationary
{
    private bool exploded = false;

    protected override void OnAfterInteract(string heldItem)
    {
        MiniTask_SO task = GameManager.Instance.GetTask(targetNPC.name);
        if(!task.isTaskFinished || exploded)
        {
            return;
        }

        exploded = true;
        gameObject.AddComponent<VFXExplosion>();
    }
}
