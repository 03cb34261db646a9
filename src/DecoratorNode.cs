/// <summary>
/// 辅助节点：可共享节点
/// </summary>
public class DecoratorNode : BehaviorTreeNode
{
    /// <summary>
    /// Empty constructor; there is nothing to initialise.
    /// </summary>
    public DecoratorNode()
    {

    }

    /// <summary>
    /// Passes back runStatus unchanged; no children are run here.
    /// </summary>
    public override RunStatus Run()
    {
        return runStatus;
    }
}
