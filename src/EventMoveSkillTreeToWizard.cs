/*
 * Force-closes the open dialog before populating the skill tree, then continues the chain.
 */
using UnityEngine;

public class EventMoveSkillTreeToWizard : EventBase
{
    public SkillTreeManager skillTreeManager;
    public override void Trigger()
    {
        DialogGui.instance.ForcedClosureOfDialogNode();
        skillTreeManager.Populate();
        NextInLine();
    }
}
