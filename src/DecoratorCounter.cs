/// <summary>
/// 辅助节点：共享次数的节点
/// </summary>
public class DecoratorCounter : BehaviorTreeNode
{
    /// <summary>
    /// Empty constructor; the node is a MonoBehaviour with no setup.
    /// </summary>
    public DecoratorCounter()
    {

    }

    /// <summary>
    /// Reports the stored status, as last set through the interface methods.
    /// </summary>
    public override RunStatus Run()
    {
        return runStatus;
    }
}
