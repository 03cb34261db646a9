using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the scene's and the engine's part: builds the NPC's tree, then plays one frame per line of
/// standard input, whose characters are the keys that went down in that frame.
/// </summary>
public static class Program
{
    /// <summary>
    /// The NPC: its NPCAction and a root that runs, every frame, the choice of patrol, escape or
    /// attack, the death check, and relive with its three heal steps.
    /// </summary>
    public static GameObject CreateNpc()
    {
        GameObject npc = new GameObject();
        npc.AddComponent<NPCAction>();

        SelectorNode actions = npc.AddComponent<SelectorNode>();
        actions.childList = new List<BehaviorTreeNode>
        {
            Precondition(npc, "PreconditionPatrol", "Patrol"),
            Precondition(npc, "PreconditionEscape", "Escape"),
            Precondition(npc, "PreconditionAttack", "Attack")
        };
        SequenceNode relive = npc.AddComponent<SequenceNode>();
        relive.childList = new List<BehaviorTreeNode>
        {
            Condition(npc, "ConditionRelive"), Action(npc, "AddHP1"), Action(npc, "AddHP2"), Action(npc, "AddHP3")
        };

        BehaviorTreeRoot root = npc.AddComponent<BehaviorTreeRoot>();
        root.childList = new List<BehaviorTreeNode> { actions, Condition(npc, "ConditionDie"), relive };
        return npc;
    }

    public static void Main()
    {
        GameObject npc = CreateNpc();
        string line;
        while ((line = Console.ReadLine()) != null)
            Engine.Frame(1f / 60, Array.ConvertAll(line.ToCharArray(), key => (KeyCode)key), npc);
    }

    private static WithPrecondition Precondition(GameObject npc, string functionName, string actionName)
    {
        WithPrecondition node = npc.AddComponent<WithPrecondition>();
        node.eventReceiver = npc;
        node.functionName = functionName;
        node.actionNode = Action(npc, actionName);
        return node;
    }

    private static ConditionNode Condition(GameObject npc, string functionName)
    {
        ConditionNode node = npc.AddComponent<ConditionNode>();
        node.eventReceiver = npc;
        node.functionName = functionName;
        return node;
    }

    private static ActionNode Action(GameObject npc, string functionName)
    {
        ActionNode node = npc.AddComponent<ActionNode>();
        node.eventReceiver = npc;
        node.functionName = functionName;
        return node;
    }
}
