/*
 * Composite that runs children in order while they succeed, stopping at the first failure or at a
 * running child. A running child is remembered in currentIndex and resumed on the next tick.
 * RandomSequence shuffles the list only when not resuming, so the saved index stays valid. A null
 * or empty list counts as Success.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 循序节点
/// </summary>
public class SequenceNode : BehaviorTreeNode
{
    public List<BehaviorTreeNode> childList;
    public SequenceType sequenceType;

    public enum SequenceType
    {
        NormalSequence, RandomSequence
    }
    //当前运行节点的索引
    private int currentIndex;

    #region 主体方法
    public override RunStatus Run()
    {
        if (childList == null || childList.Count == 0)
            return RunStatus.Success;

        if (sequenceType == SequenceType.RandomSequence && runStatus != RunStatus.Running)
            RandSortList(childList);
        IterateChilds();
        return runStatus;
    }
    #endregion
    #region 私有方法
    private void IterateChilds()
    {

        for (int index = currentIndex; index < childList.Count; index++)
        {
            //子节点的返回值
            runStatus = childList[index].Run();
            // A success moves on to the next child; when all succeed, the last Success becomes the
            // node's status.
            if (runStatus == RunStatus.Success)
            {
                currentIndex = 0;
                continue;
            }
            else if (runStatus == RunStatus.Failure)
            {
                currentIndex = 0;
                break;
            }
            else if (runStatus == RunStatus.Running)
            {
                // Execution continues from this child on the next tick, skipping the children that
                // already succeeded.
                currentIndex = index;
                break;
            }
        }
    }
    #endregion

}
