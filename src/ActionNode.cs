/*
 * Leaf action node that passes itself to a receiver's named method through SendMessage, then
 * reports whatever status that method set.
 */
using UnityEngine;

public class ActionNode : BehaviorTreeNode
{
    public GameObject eventReceiver;
    public string functionName = "OnAction";

    public override RunStatus Run()
    {
        eventReceiver.SendMessage(functionName, this, SendMessageOptions.DontRequireReceiver);
        return runStatus;
    }
}
