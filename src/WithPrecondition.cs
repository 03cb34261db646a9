/*
 * Guard wrapper: the receiver callback decides whether actionNode runs. runStatus is reset to
 * Failure before the callback, so a missing method, or one that sets nothing, keeps the action
 * from running.
 */
using UnityEngine;

/// <summary>
/// 辅助节点：需要条件的执行
/// </summary>
public class WithPrecondition : BehaviorTreeNode
{
    public GameObject eventReceiver;
    public BehaviorTreeNode actionNode;
    public string functionName = "OnWithPrecondition";

    public override RunStatus Run()
    {
        runStatus = RunStatus.Failure;
        eventReceiver.SendMessage(functionName, this, SendMessageOptions.DontRequireReceiver);
        if (runStatus == RunStatus.Success)
            runStatus = actionNode.Run();
        return runStatus;
    }
}
