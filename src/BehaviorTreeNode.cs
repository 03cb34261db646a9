/*
 * Base class for every tree node. It holds the status a node reports to its parent and lets
 * receiver callbacks set that status through Success, Failure and Running. It also offers an
 * in-place shuffle that the randomised composites use.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 节点的基类
/// </summary>
public class BehaviorTreeNode : MonoBehaviour, IBehaviourTreeNode
{
    /// <summary>
    /// 运行结果
    /// </summary>
    [HideInInspector]
    protected RunStatus runStatus;
    /// <summary>
    /// 节点权重，在Inspector中设置权重，在加权随机选择的时候权重用到，只是把它作为一个属性暴露在Inspector中，因此所有节点都有这个属性
    /// </summary>
    public int weight;
    /// <summary>
    /// 遍历执行所有孩子节点。行为树的核心在这个方法中体现，每个节点都实现自己的行为，再把结果返回给父节点
    /// </summary>
    public virtual RunStatus Run()
    {
        // The base node does no work and reports the last status set; before anything is set, that
        // is Success, the enum's default.
        return runStatus;
    }
    /// <summary>
    /// 修改runStatus为成功
    /// </summary>
    public void Success()
    {
        runStatus = RunStatus.Success;
    }
    /// <summary>
    /// 修改runStatus为失败
    /// </summary>
    public void Failure()
    {
        runStatus = RunStatus.Failure;
    }
    /// <summary>
    /// 修改runStatus为正在运行，需要继续运行
    /// </summary>
    public void Running()
    {
        runStatus = RunStatus.Running;
    }

    public RunStatus GetRunStatus()
    {
        return runStatus;
    }
    /// <summary>
    /// 列表随机排序
    /// </summary>
    protected static void RandSortList(List<BehaviorTreeNode> list)
    {
        int length = list.Count;
        int range = 10000;
        System.Random random = new System.Random();
        for (int index = 0; index < length; index++)
        {
            // Swaps each slot with a random slot at or after it; for length 4 at index 1,
            // Next(10000) % 3 + 1 yields 1, 2 or 3. An empty list does nothing.
            int tempIndex = random.Next(range) % (length - index) + index;
            BehaviorTreeNode val = list[index];
            list[index] = list[tempIndex];
            list[tempIndex] = val;
        }

    }
}
