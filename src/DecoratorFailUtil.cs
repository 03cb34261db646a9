/// <summary>
/// 辅助节点：直到失败为止的执行方式
/// </summary>
public class DecoratorFailUtil : BehaviorTreeNode
{
    /// <summary>
    /// Empty constructor; the node holds no extra state.
    /// </summary>
    public DecoratorFailUtil()
    {

    }

    /// <summary>
    /// Returns runStatus without running anything; it keeps its last value.
    /// </summary>
    public override RunStatus Run()
    {
        return runStatus;
    }
}
