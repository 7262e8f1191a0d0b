/// <summary>
/// Lists three NPC states, Default, InTask and Free, with implicit values.
/// </summary>
public enum NPCState
{
    Default,
    InTask,
    Free
}
