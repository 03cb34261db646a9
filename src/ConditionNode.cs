/*
 * Leaf condition node: SendMessage hands this node to the receiver's named method, which sets
 * Success or Failure before Run returns it.
 */
using UnityEngine;

/// <summary>
///  条件节点，顾名思义就是判断是否满足某种条件
/// </summary>
public class ConditionNode : BehaviorTreeNode
{
    public GameObject eventReceiver;
    public string functionName = "OnCondition";

    public override RunStatus Run()
    {
        eventReceiver.SendMessage(functionName, this, SendMessageOptions.DontRequireReceiver);
        return runStatus;
    }
}
