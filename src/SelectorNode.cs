/*
 * Composite that ticks children in order until one succeeds or is running. It stores the running
 * child's index in currentIndex, so the next tick resumes there rather than restarting.
 * NormalSelector walks the list as it is. WeightRandomSequence shuffles the list first unless a
 * child was left running. WeightRandomSelector first tries one child picked with probability in
 * proportion to its weight, then falls back to the others. The status of the last child run is
 * what Run reports.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 选择节点，首先它是个组合节点，主要由键值选择执行哪个节点
/// </summary>
public class SelectorNode : BehaviorTreeNode
{
    public List<BehaviorTreeNode> childList;
    public SelectorType selectorType;

    public enum SelectorType
    {
        NormalSelector, WeightRandomSelector, WeightRandomSequence
    }

    //当前运行节点的索引
    private int currentIndex;
    //保存循序节点的权重总数，在随机加权选择中使用,这里用-1表示未被设置过
    private int weightSum = -1;


    #region 主方法
    public override RunStatus Run()
    {
        // A null or empty child list counts as Success.
        if (childList == null || childList.Count == 0)
            return RunStatus.Success;

        // Each routine writes its outcome into runStatus rather than returning it.
        switch (selectorType)
        {
            case SelectorType.NormalSelector:
                NormalSelector();
                break;
            case SelectorType.WeightRandomSelector:
                WeightRandomSelector();
                break;
            case SelectorType.WeightRandomSequence:
                WeightRandomSequence();
                break;
        }
        return runStatus;
    } 
    #endregion

    #region 私有方法
    /// <summary>
    ///  按权重随机选择子节点，再依次执行其余子节点，直到有成功或正在运行的节点
    /// </summary>
    private void WeightRandomSelector()
    {
        // 从child node列表中随机选置顶Node(考虑权重问题)
        if (CurrentNodeRunning())
            return;

        // The sum is computed once and never updated when weights change.
        if (weightSum == -1)
        {
            weightSum = 0;
            for (int index = 0; index < childList.Count; index++)
                weightSum += childList[index].weight;
        }

        System.Random random = new System.Random();
        // Next(weightSum) returns 0 to weightSum-1. Example: weights 1, 3 and 6 give a sum of 10,
        // and a value of 2 is first passed by the total 4 at the second child, so that child runs.
        // A sum of 0 makes value 0, so nothing is picked. A negative sum makes Next throw.
        int value = random.Next(weightSum);
        int tempIndex = -1;
        int total = 0;

        for (int index = 0; index < childList.Count; index++)
        {
            // The first child whose running total of weights passes the random value is chosen.
            total += childList[index].weight;
            if (value < total)
            {
                runStatus = childList[index].Run();
                if (runStatus == RunStatus.Success)
                {
                    currentIndex = 0;
                    return;
                }
                else if (runStatus == RunStatus.Failure)
                {
                    // The picked child failed, so it is skipped in the fallback walk, which starts
                    // again from index 0.
                    currentIndex = 0;
                    tempIndex = index;
                    break;
                }
                else if (runStatus == RunStatus.Running)
                {
                    // The index is kept so that CurrentNodeRunning resumes this same child on the
                    // next tick.
                    currentIndex = index;
                    return;
                }
            }

        }
        // Reached when the pick failed, or with tempIndex -1 when no child was picked because the
        // weights sum to 0.
        IterateChilds(tempIndex);
    }
    /// <summary>
    /// 不在运行中时先随机打乱子节点顺序，再依次执行，直到有成功或正在运行的节点
    /// </summary>
    private void WeightRandomSequence()
    {
        // The shuffle is skipped while resuming, because currentIndex refers to a position in the
        // current order.
        if (runStatus != RunStatus.Running)
            RandSortList(childList);

        IterateChilds();
    }
    /// <summary>
    ///  依次执行子节点，直到有成功或正在运行的节点
    /// </summary>
    private void NormalSelector()
    {
        IterateChilds();
    }

    /// <summary>
    /// Returns true when the resumed child is still running or has succeeded, so the caller keeps
    /// that result. When it fails, a fresh weighted pick follows in the same tick.
    /// </summary>
    private bool CurrentNodeRunning()
    {
        if (runStatus == RunStatus.Running)
        {
            // The child that was left running is run again; only its failure leads to a new choice.
            runStatus = childList[currentIndex].Run();
            if (runStatus != RunStatus.Failure)
                return true;
        }
        return false;
    }
    /// <summary>
    /// 开始遍历所有的子节点，iogoreIndex用来忽略某个将要被遍历的节点，这个其实是加权选择中为了提高代码的可读性和健壮性才这样设计，当然也可以将方法分开，该方法目前处在这里也有缺陷，性能不是很好，但是这里主要是逻辑问题而非效率问题
    /// </summary>
    /// <param name="ignoreIndex"></param>
    private void IterateChilds(int ignoreIndex = -1)
    {
        // Starts at currentIndex, so children before a previously running child are not retried on
        // the tick that resumes it.
        for (int index = currentIndex; index < childList.Count; index++)
        {
            if (index == ignoreIndex)
                continue;

            //子节点的返回值
            runStatus = childList[index].Run();
            if (runStatus == RunStatus.Success)
            {
                currentIndex = 0;
                break;
            }
            else if (runStatus == RunStatus.Failure)
            {
                // A failure moves on to the next child; if every child fails, the loop ends with
                // Failure as the node's status.
                currentIndex = 0;
                continue;
            }
            else if (runStatus == RunStatus.Running)
            {
                // Stops here and reports Running, remembering where to continue.
                currentIndex = index;
                break;
            }
        }
    }
    #endregion
}
