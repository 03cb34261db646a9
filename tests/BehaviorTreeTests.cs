/*
 * Builds behavior-tree nodes on one NPC object whose NPCAction answers their messages, plays a
 * frame through Engine.Frame, and checks the status a node returns together with the lines
 * Debug.Log wrote. Scene holds the NPC and the helpers: Action and Actions add ActionNode
 * components that point back at that NPC, Run plays a frame with the given keys and then runs a
 * node, and Logged captures console output around any call. Engine.Frame clears the pressed keys
 * each time, so a key counts only in the Run or Frame call that passes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's Time and Input are static and Debug.Log writes to the console.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds nodes on an NPC whose NPCAction answers their messages, and reads what Debug.Log wrote.
/// </summary>
public class Scene
{
    /// <summary>
    /// Every node a test adds lives on this one object beside its NPCAction, so an Engine.Frame
    /// given this object sends Update to each of its components that has such a method.
    /// </summary>
    public readonly GameObject npc = new GameObject();

    public Scene()
    {
        // The nodes' eventReceiver is this object, and NPCAction is the component expected to
        // answer names such as AddHP1, ConditionDie or Patrol.
        npc.AddComponent<NPCAction>();
    }

    /// <summary>
    /// Each call adds a new component, so a repeated name gives a separate node.
    /// </summary>
    public ActionNode Action(string functionName)
    {
        ActionNode node = npc.AddComponent<ActionNode>();
        node.eventReceiver = npc;
        node.functionName = functionName;
        return node;
    }

    public List<BehaviorTreeNode> Actions(params string[] functionNames)
    {
        // Children keep the order of the names; for example, Actions("AddHP1", "Patrol") gives two
        // ActionNodes in that order.
        return new List<BehaviorTreeNode>(Array.ConvertAll(functionNames, Action));
    }

    /// <summary>
    /// Plays a frame with these keys down, then runs the node: its status, then each line that
    /// Debug.Log wrote.
    /// </summary>
    public static string Run(BehaviorTreeNode node, params KeyCode[] keys)
    {
        // No objects are passed and the step is zero, so the frame only replaces the pressed keys:
        // no Update runs and Time.time does not move.
        Engine.Frame(0, keys);
        // Set only so the lambda may capture it; the lambda assigns it before it is ever read.
        RunStatus status = RunStatus.Success;
        string[] logged = Logged(() => status = node.Run());
        // For example, Running with one logged line "Patrol: RunStatus=Running" gives "Running,
        // Patrol: RunStatus=Running"; with nothing logged, only the status name is returned.
        return status + string.Concat(Array.ConvertAll(logged, line => ", " + line));
    }

    public static string[] Logged(Action play)
    {
        // The previous writer is restored in finally, so output after a play that throws still
        // reaches the real console.
        TextWriter console = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            play();
        }
        finally
        {
            Console.SetOut(console);
        }
        // Empty entries are dropped, so a play that logs nothing yields an empty array, and its
        // Length counts logged lines.
        return writer.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }
}

public class ExampleTests
{
    [Fact]
    public void PlaysTheNpcsTreeOneFrameALine()
    {
        TextReader input = Console.In;
        // Three lines give three frames: P pressed, no key, then R pressed; Main returns when
        // ReadLine reaches the end of the reader.
        Console.SetIn(new StringReader("p\n\nr\n"));
        try
        {
            // The empty middle line plays a frame that adds nothing to the expected output.
            Assert.Equal(new[] { "Patrol: RunStatus=Running", "ConditionRelive: RunStatus=Success", "AddHP1", "AddHP2", "AddHP3" },
                Scene.Logged(Program.Main));
        }
        finally
        {
            Console.SetIn(input);
        }
    }
}

public class BehaviorTreeRootTests
{
    [Theory]
    [InlineData(0, new[] { 1, 1, 1, 1, 1, 1 })]
    [InlineData(3, new[] { 0, 0, 1, 0, 0, 1 })]
    public void RunsItsChildrenEveryUpdatePerFrameThFrame(int updatePerFrame, int[] expected)
    {
        Scene scene = new Scene();
        BehaviorTreeRoot root = scene.npc.AddComponent<BehaviorTreeRoot>();
        // With 3, runs are expected only in the third and sixth frames; with 0, in every frame.
        root.updatePerFrame = updatePerFrame;
        root.childList = scene.Actions("AddHP1");

        // Each frame advances Time.time by one second; the lines logged in it count how often
        // AddHP1 ran.
        int[] runs = Array.ConvertAll(expected, _ => Scene.Logged(() => Engine.Frame(1, new KeyCode[0], scene.npc)).Length);

        Assert.Equal(expected, runs);
    }
}

public class ConditionAndActionNodeTests
{
    [Fact]
    public void TheReceiversHandlerDecidesTheStatusAndAMissingOneLeavesItAsItWas()
    {
        Scene scene = new Scene();
        ConditionNode condition = scene.npc.AddComponent<ConditionNode>();
        condition.eventReceiver = scene.npc;
        condition.functionName = "ConditionDie";
        ActionNode action = scene.Action("Patrol");

        // Without D pressed, ConditionDie logs nothing and the node fails.
        Assert.Equal("Failure", Scene.Run(condition));
        Assert.Equal("Success, ConditionDie: RunStatus=Success", Scene.Run(condition, KeyCode.D));
        Assert.Equal("Running, Patrol: RunStatus=Running", Scene.Run(action));
        // A name that nothing answers must leave the Running status from the previous run in
        // place.
        action.functionName = "NoSuchHandler";
        Assert.Equal("Running", Scene.Run(action));
    }
}

public class WithPreconditionTests
{
    [Fact]
    public void RunsTheActionOnlyWhenThePreconditionSucceeds()
    {
        Scene scene = new Scene();
        WithPrecondition node = scene.npc.AddComponent<WithPrecondition>();
        node.eventReceiver = scene.npc;
        node.functionName = "PreconditionPatrol";
        node.actionNode = scene.Action("Patrol");

        // With no P pressed, the precondition fails and Patrol does not run.
        Assert.Equal("Failure", Scene.Run(node));
        Assert.Equal("Running, Patrol: RunStatus=Running", Scene.Run(node, KeyCode.P));
        node.functionName = "NoSuchHandler";
        Assert.Equal("Failure", Scene.Run(node, KeyCode.P));
    }
}

public class SequenceNodeTests
{
    [Fact]
    public void NormalSequenceStopsAtTheFirstFailureAndResumesAtARunningChild()
    {
        Scene scene = new Scene();
        SequenceNode node = scene.npc.AddComponent<SequenceNode>();
        node.childList = scene.Actions("AddHP1", "ConditionDie", "AddHP2");

        // ConditionDie fails without D, so AddHP2 is never reached.
        Assert.Equal("Failure, AddHP1", Scene.Run(node));
        node.childList = scene.Actions("AddHP1", "Patrol", "AddHP2");
        Assert.Equal("Running, AddHP1, Patrol: RunStatus=Running", Scene.Run(node));
        // The second run starts at Patrol, the child left Running, so AddHP1 does not log again.
        Assert.Equal("Running, Patrol: RunStatus=Running", Scene.Run(node));
    }

    [Fact]
    public void RandomSequenceRunsEveryChild()
    {
        Scene scene = new Scene();
        SequenceNode node = scene.npc.AddComponent<SequenceNode>();
        node.sequenceType = SequenceNode.SequenceType.RandomSequence;
        node.childList = scene.Actions("AddHP1", "AddHP2", "AddHP3");

        // The order is random, so the parts are sorted before comparing, and "Success" sorts after
        // the AddHP lines.
        string[] run = Scene.Run(node).Split(", ");

        Array.Sort(run);
        Assert.Equal(new[] { "AddHP1", "AddHP2", "AddHP3", "Success" }, run);
    }
}

public class SelectorNodeTests
{
    [Fact]
    public void NormalSelectorStopsAtTheFirstSuccessResumesAtARunningChildAndFailsWhenAllFail()
    {
        Scene scene = new Scene();
        SelectorNode node = scene.npc.AddComponent<SelectorNode>();
        node.childList = scene.Actions("ConditionDie", "AddHP1", "AddHP2");

        // AddHP1 succeeds and stops the selector before AddHP2.
        Assert.Equal("Success, AddHP1", Scene.Run(node));
        node.childList = scene.Actions("ConditionDie", "ConditionRelive");
        Assert.Equal("Failure", Scene.Run(node));
        node.childList = scene.Actions("ConditionDie", "Patrol");
        // This run leaves Patrol Running; the next run, with D pressed, must resume at Patrol and
        // skip ConditionDie, which would now succeed.
        Scene.Run(node);
        Assert.Equal("Running, Patrol: RunStatus=Running", Scene.Run(node, KeyCode.D));
    }

    [Fact]
    public void WeightRandomSelectorRunsTheWeightedChildThenTheOthersWhenItFails()
    {
        Scene scene = new Scene();
        SelectorNode node = Weighted(scene, new[] { 0, 5, 0 }, "ConditionDie", "AddHP1", "ConditionDie");

        // Only the middle child has weight, so it is picked first; in the next tree it fails, and
        // the zero-weight children must still be tried to reach AddHP1.
        Assert.Equal("Success, AddHP1", Scene.Run(node));
        node = Weighted(scene, new[] { 0, 5, 0 }, "ConditionRelive", "ConditionDie", "AddHP1");
        Assert.Equal("Success, AddHP1", Scene.Run(node));
        Assert.Equal("Success, AddHP1", Scene.Run(Weighted(scene, new[] { 0, 0 }, "ConditionDie", "AddHP1")));

        node = Weighted(scene, new[] { 1, 1 }, "AddHP1", "AddHP2");
        HashSet<string> runs = new HashSet<string>();
        // With equal weights, 100 runs are expected to produce both "Success, AddHP1" and
        // "Success, AddHP2".
        for (int run = 0; run < 100; run++)
            runs.Add(Scene.Run(node));
        Assert.Equal(2, runs.Count);
    }

    [Fact]
    public void WeightRandomSelectorStopsWhenItsResumedChildSucceeds()
    {
        Scene scene = new Scene();
        SelectorNode node = Weighted(scene, new[] { 1, 0 }, "Patrol", "AddHP2");

        Assert.Equal("Running, Patrol: RunStatus=Running", Scene.Run(node));
        ((ActionNode)node.childList[0]).functionName = "AddHP1";
        // The resumed child now succeeds, and AddHP2 must not run after it.
        Assert.Equal("Success, AddHP1", Scene.Run(node));
    }

    [Fact]
    public void WeightRandomSequenceRunsChildrenUntilOneSucceeds()
    {
        Scene scene = new Scene();
        SelectorNode node = scene.npc.AddComponent<SelectorNode>();
        node.selectorType = SelectorNode.SelectorType.WeightRandomSequence;
        node.childList = scene.Actions("ConditionDie", "AddHP1", "AddHP2");

        // Either successful child may come first, but only one of them logs.
        Assert.Matches("^Success, AddHP[12]$", Scene.Run(node));
    }

    private static SelectorNode Weighted(Scene scene, int[] weights, params string[] functionNames)
    {
        SelectorNode node = scene.npc.AddComponent<SelectorNode>();
        node.selectorType = SelectorNode.SelectorType.WeightRandomSelector;
        node.childList = scene.Actions(functionNames);
        for (int index = 0; index < weights.Length; index++)
            node.childList[index].weight = weights[index];
        return node;
    }
}

public class ParallelNodeTests
{
    private static ParallelNode Parallel(ParallelNode.Strategy strategy, params string[] functionNames)
    {
        Scene scene = new Scene();
        ParallelNode node = scene.npc.AddComponent<ParallelNode>();
        node.strategy = strategy;
        node.childList = scene.Actions(functionNames);
        return node;
    }

    [Fact]
    public void SequenceRunsAllChildrenAndFailsOnAFailure()
    {
        // Every child runs even after ConditionDie fails, yet the node reports Failure.
        Assert.Equal("Failure, AddHP1, AddHP2", Scene.Run(Parallel(ParallelNode.Strategy.Sequence, "AddHP1", "ConditionDie", "AddHP2")));
    }

    [Theory]
    [InlineData(ParallelNode.Strategy.Selector)]
    [InlineData(ParallelNode.Strategy.FailureAll)]
    public void SelectorAndFailureAllFailUnlessAChildSucceeds(ParallelNode.Strategy strategy)
    {
        Assert.Equal("Failure", Scene.Run(Parallel(strategy, "ConditionDie", "ConditionRelive")));
        // A Running child alone does not make these strategies succeed.
        Assert.Equal("Failure, Patrol: RunStatus=Running", Scene.Run(Parallel(strategy, "Patrol", "ConditionDie")));
        Assert.Equal("Success, AddHP1", Scene.Run(Parallel(strategy, "ConditionDie", "AddHP1")));
    }

    [Fact]
    public void SuccessAllCountsRunningAsNoFailure()
    {
        Assert.Equal("Success, AddHP1, Patrol: RunStatus=Running", Scene.Run(Parallel(ParallelNode.Strategy.SuccessAll, "AddHP1", "Patrol")));
        Assert.Equal("Failure, AddHP1", Scene.Run(Parallel(ParallelNode.Strategy.SuccessAll, "AddHP1", "ConditionDie")));
    }

    [Fact]
    public void HybirdNeedsHybirdCountChildrenWithTheHybirdStatus()
    {
        // With hybird set to Running and hybirdCount to 2, Patrol and Escape both report Running
        // and meet the count; after Escape is removed, one is left and the node fails.
        ParallelNode node = Parallel(ParallelNode.Strategy.Hybird, "Patrol", "AddHP1", "Escape");
        node.hybird = RunStatus.Running;
        node.hybirdCount = 2;

        Assert.Equal("Success, Patrol: RunStatus=Running, AddHP1, Escape: RunStatus=Running", Scene.Run(node));
        node.childList.RemoveAt(2);
        Assert.Equal("Failure, Patrol: RunStatus=Running, AddHP1", Scene.Run(node));
    }
}

public class WaitNodeTests
{
    [Fact]
    public void RunsItsChildThenFailsUntilWaitSecondHasPassed()
    {
        Scene scene = new Scene();
        WaitNode node = scene.npc.AddComponent<WaitNode>();
        node.waitSecond = 1;
        node.node = scene.Action("AddHP1");
        // Steps 1, 0.5 and 0.5: the first run succeeds, the second comes 0.5 s later and fails
        // without running AddHP1, and the third comes 1 s after the first and runs it again.
        string[] runs = Array.ConvertAll(new[] { 1, 0.5f, 0.5f }, step =>
        {
            Engine.Frame(step, new KeyCode[0]);
            return Scene.Run(node);
        });

        Assert.Equal(new[] { "Success, AddHP1", "Failure", "Success, AddHP1" }, runs);
    }
}
