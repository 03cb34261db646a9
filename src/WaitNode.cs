/*
 * Throttle wrapper that runs its child at most once per waitSecond of game time and returns
 * Failure between runs.
 */
using UnityEngine;

public class WaitNode : BehaviorTreeNode
{
    public float waitSecond = 0;
    public BehaviorTreeNode node;
    private float lastTime;

    public override RunStatus Run()
    {
        if (Time.time - lastTime < waitSecond)
            return RunStatus.Failure;
        lastTime = Time.time;
        runStatus = node.Run();
        return runStatus;
    }
}
