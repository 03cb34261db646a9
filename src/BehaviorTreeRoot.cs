/*
 * Unity component that ticks the tree from Update, running every top-level child each frame or,
 * when updatePerFrame is positive, once per that many frames.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 行为树的根节点。所有节点都要挂在根节点下面，当时也可以是直接挂在根节点下，也可以是间接挂在
/// </summary>
public class BehaviorTreeRoot : MonoBehaviour
{
    public List<BehaviorTreeNode> childList;
    /// <summary>
    /// 行为树不用每帧更新，游戏中可以按顿数伐决定它是否更新
    /// </summary>
    public int updatePerFrame;
    private int frame;


    private void Update()
    {
        if (updatePerFrame <= 0)
        {
            Run();
        }
        else
        {
            // Example: with updatePerFrame 3, frame cycles 1, 2, 0, so Run fires on every third
            // frame.
            frame = (frame + 1) % updatePerFrame;
            if (frame == 0)
            {
                Run();
            }
        }
    }
    /// <summary>
    /// 开始执行行为树
    /// </summary>
    private void Run()
    {
        for (int index = 0; index < childList.Count; index++)
            childList[index].Run();
    }
}
