/*
 * Composite that runs every child on each tick, whatever earlier children returned, and folds
 * their statuses into one by the chosen strategy. Run dispatches on strategy and stores the folded
 * result in runStatus for the parent. It keeps no current index, so a Running child is simply run
 * again on the next tick. Every strategy returns only Success or Failure, never Running.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 并行组合节点，顾名思义可以并行执行子节点。一个Parallel节点下的所有子节点执行完才返回
/// </summary>
public class ParallelNode : BehaviorTreeNode
{
    public List<BehaviorTreeNode> childList;
    /// <summary>
    /// 并行节点的策略
    /// </summary>
    public Strategy strategy;
    /// <summary>
    /// 要求返回的 状态值（0，1，2）
    /// </summary>
    public RunStatus hybird;
    /// <summary>
    /// 数量小于这个数字再返回 
    /// </summary>
    public int hybirdCount = 1;

    /// <summary>
    /// 并行组合节点有如下的策略，
    /// Sequence：执行所有的节点，直到有失败的节点返回失败
    /// Selector：执行所有的节点直到有成功的节点出现，
    /// FailureAll：执行所有的节点（直到Running的节点递归返回），返回的状态都是失败的才返回失败，否则都会返回成功
    ///	SuccessAll：执行所有的节点（直到Running的节点递归返回），返回的状态都是成功的才返回成功，否则都会返回失败
    ///	Hybird：   根据返回节点不同的状态进行返回，用得少
    /// </summary>
    public enum Strategy
    {
        Sequence, Selector, FailureAll, SuccessAll, Hybird
    }

    public override RunStatus Run()
    {
        switch (strategy)
        {
            // The strategy is read on every tick, so changing it in the Inspector takes effect on
            // the next Run.
            case Strategy.Sequence:
                runStatus = Sequence();
                break;
            case Strategy.Selector:
                runStatus = Selector();
                break;
            case Strategy.FailureAll:
                runStatus = FailureAll();
                break;
            case Strategy.SuccessAll:
                runStatus = SuccessAll();
                break;
            case Strategy.Hybird:
                runStatus = Hybird();
                break;
        }
        //这里的返回值相当于一个策略传过来
        return runStatus;
    }

    /// <summary>
    /// Success unless some child returned Failure; a Running child counts as not failed, and later
    /// children still run after a failure. An empty list gives Success.
    /// </summary>
    private RunStatus Sequence()
    {
        RunStatus runStatus = RunStatus.Success;
        for (int index = 0; index < childList.Count; index++)
        {
            if (childList[index].Run() == RunStatus.Failure)
                runStatus = RunStatus.Failure;
        }
        return runStatus;
    }

    private RunStatus Selector()
    {
        // Failure unless a child returned Success.
        RunStatus runStatus = RunStatus.Failure;
        // Every child runs even after one has succeeded; an empty list leaves Failure.
        for (int index = 0; index < childList.Count; index++)
        {
            if (childList[index].Run() == RunStatus.Success)
                runStatus = RunStatus.Success;
        }
        return runStatus;
    }

    private RunStatus FailureAll()
    {
        // Failure unless a child returned Success; a Running child does not count as a success.
        RunStatus runStatus = RunStatus.Failure;

        // Example: children returning Running, Failure and Running give Failure.
        for (int index = 0; index < childList.Count; index++)
        {
            if (childList[index].Run() == RunStatus.Success)
                runStatus = RunStatus.Success;
        }
        return runStatus;
    }

    /// <summary>
    /// Example: children returning Success, Running and Success give Success, because only Failure
    /// changes the result.
    /// </summary>
    private RunStatus SuccessAll()
    {
        RunStatus runStatus = RunStatus.Success;
        for (int index = 0; index < childList.Count; index++)
        {
            if (childList[index].Run() == RunStatus.Failure)
                runStatus = RunStatus.Failure;
        }
        return runStatus;
    }

    /// <summary>
    /// Example: with hybird Running and hybirdCount 2, children returning Running, Success and
    /// Running give count 2, so Success. An empty list gives Failure unless hybirdCount is 0 or
    /// less.
    /// </summary>
    private RunStatus Hybird()
    {
        //记录成功和hybird要求一致的节点数
        int count = 0;
        for (int index = 0; index < childList.Count; index++)
        {
            // Each child's status is compared with hybird exactly, so Running is matched only when
            // hybird is Running.
            if (childList[index].Run() == hybird)
                count++;
        }

        //一致的节点数少于hybirdCount就返回失败，否则返回成功
        return count < hybirdCount ? RunStatus.Failure : RunStatus.Success;
    }
}
