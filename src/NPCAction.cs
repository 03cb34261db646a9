/*
 * Receiver methods for a demo NPC tree. Condition, action and precondition nodes call them by name
 * through SendMessage, passing themselves as the argument. Conditions read keys pressed this frame
 * and set Success or Failure. Actions set Running or Success and log the result. SendMessage
 * reaches these methods even though they are private.
 */
using UnityEngine;

public class NPCAction : MonoBehaviour
{
    #region 巡逻相关的动作和条件
    private void PreconditionPatrol(IBehaviourTreeNode node)
    {
        // GetKeyDown is true only on the frame the key goes down, so this succeeds on at most one
        // tick per press.
        if (Input.GetKeyDown(KeyCode.P))
            node.Success();
        else
            node.Failure();
    }

    private void Patrol(IBehaviourTreeNode node)
    {
        // Staying Running makes a SelectorNode or SequenceNode that holds this child resume at it
        // on the next tick.
        node.Running();
        Debug.Log("Patrol: RunStatus=" + node.GetRunStatus());
    }
    #endregion

    #region 逃跑相关的动作和条件
    private void PreconditionEscape(IBehaviourTreeNode node)
    {
        if (Input.GetKeyDown(KeyCode.E))
            node.Success();
        else
            node.Failure();
    }

    private void Escape(IBehaviourTreeNode node)
    {
        node.Running();
        Debug.Log("Escape: RunStatus=" + node.GetRunStatus());
    }
    #endregion

    #region 攻击相关的动作和条件
    private void PreconditionAttack(IBehaviourTreeNode node)
    {
        if (Input.GetKeyDown(KeyCode.A))
            node.Success();
        else
            node.Failure();
    }

    private void Attack(IBehaviourTreeNode node)
    {
        node.Running();
        Debug.Log("Attack: RunStatus=" + node.GetRunStatus());
    }
    #endregion

    #region 加状态
    private void AddHP1(IBehaviourTreeNode node)
    {
        // Finishes at once with Success, so a SequenceNode moves on to the next child in the same
        // tick.
        node.Success();
        Debug.Log("AddHP1");
    }
    private void AddHP2(IBehaviourTreeNode node)
    {
        node.Success();
        Debug.Log("AddHP2");
    }
    private void AddHP3(IBehaviourTreeNode node)
    {
        node.Success();
        Debug.Log("AddHP3");
    }
    #endregion
    #region 生命状态机相关条件
    private void ConditionDie(IBehaviourTreeNode node)
    {
        // Die and relive are driven by the D and R keys; only a success is logged.
        if (Input.GetKeyDown(KeyCode.D))
        {
            node.Success();
            Debug.Log("ConditionDie: RunStatus=" + node.GetRunStatus());
            return;
        }
        node.Failure();
    }
    private void ConditionRelive(IBehaviourTreeNode node)
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            node.Success();
            Debug.Log("ConditionRelive: RunStatus=" + node.GetRunStatus()); return;
        }
        node.Failure();
    }
    #endregion
}
