using UnityEngine;
/// <summary>
///节点返回的执行状态： 成功，失败，正在运行
/// </summary>
public enum RunStatus
{
    // 表示节点执行成功
    Success,

    // 表示节点执行失败
    Failure,

    // 表示节点正在运行, 还没返回
    Running
}
