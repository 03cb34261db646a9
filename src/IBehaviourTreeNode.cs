/*
 * Interface through which receiver callbacks set and read a node's run status.
 */
using UnityEngine;

/// <summary>
/// 所有节点的父接口
/// </summary>
public interface IBehaviourTreeNode
{
    void Success();
    void Failure();
    void Running();
    RunStatus GetRunStatus();
}
