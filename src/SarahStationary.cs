/*
 * Exposes itself in a static field only while its interaction runs, including during
 * base.Interact. On the object named tower, it attaches one explosion effect once the target NPC's
 * task is finished.
 */
using UnityEngine;
public class SarahStationary : Stationary
{
    private bool exploded = false;
    public static Stationary lastInteracted;

    public override void Interact(string heldItemId)
    {
        lastInteracted = this;
        base.Interact(heldItemId);

        if(objectName == "tower")
        {
            MiniTask_SO task = GameManager.Instance.GetTask(targetNPC.name);
            if(task != null && task.isTaskFinished && !exploded)
            {
                exploded = true;
                if (!TryGetComponent<VFXExplosion>(out VFXExplosion _))
                {
                    gameObject.AddComponent<VFXExplosion>();
                }
            }
        }

        lastInteracted = null;
    }
}
