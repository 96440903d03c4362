// J24..J27: emplacements, action handling, state machines, serializable dictionary.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Com.Common.ActionHandling;
using Com.Common.Emplacements.Examples;
using Com.Common.LayerHandling;
using Com.Common.StateMachines.Class;
using Com.Common.StateMachines.Class.States;
using Com.Diluvian.EmplacementHandling;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;
using static Kit;
using SC = Com.Common.StateMachines.Scriptables;

public static class Kit
{
    /// <summary>
    /// Sets fields from alternating name/value pairs through Engine.SetField. For example,
    /// ("m_speed", 900f, "m_rotationDirection", dir) sets two fields. The entry at each even index
    /// must be a string.
    /// </summary>
    public static void Fields(object o, params object[] kv) { for (int i = 0; i < kv.Length; i += 2) Engine.SetField(o, (string)kv[i], kv[i + 1]); }
    // As a scene load: serialized fields and OnValidate come before Awake.
    public static T Add<T>(GameObject go, params object[] kv) where T : Component
    {
        Engine.BeginLoad();
        var c = go.AddComponent<T>();
        Fields(c, kv);
        Engine.Validate(go);
        Engine.EndLoad();
        return c;
    }
    /// <summary>
    /// Makes a fresh GameObject named after T and adds T to it as a scene load would.
    /// </summary>
    public static T Make<T>(params object[] kv) where T : Component => Add<T>(new GameObject(typeof(T).Name), kv);
    /// <summary>
    /// SO does not wrap creation in BeginLoad/EndLoad, so a test that needs load order around an
    /// asset wraps the call itself.
    /// </summary>
    public static T SO<T>(params object[] kv) where T : ScriptableObject { var so = ScriptableObject.CreateInstance<T>(); Fields(so, kv); return so; }
    public static void Steps(int n) { for (int i = 0; i < n; i++) Engine.Step(); }
    /// <summary>
    /// Two vectors count as equal within 0.001 units, and the failure message shows both.
    /// </summary>
    public static void Near(Vector3 e, Vector3 a) => Assert.True(Vector3.Distance(e, a) < 1e-3f, $"expected {e}, got {a}");
}

/// <summary>
/// Smallest concrete EmplacementHandler, with no actor. It is used to check the sorting layer
/// chosen when entering an inside slot.
/// </summary>
public class Walker : EmplacementHandler { public override Actor GetActor() => null; }

public class EmplacementTests
{
    /// <summary>
    /// A slot is an ExampleEmplacement placed at the given point. An occupant starts at its given
    /// position, which the tests treat as its home.
    /// </summary>
    static ExampleEmplacement Slot(Vector3 at) { var go = new GameObject("slot"); go.transform.position = at; return Add<ExampleEmplacement>(go); }
    static ExampleOccupant Occ(Color c, Vector3 home) { var go = new GameObject("occ"); go.transform.position = home; return Add<ExampleOccupant>(go, "color", c); }
    /// <summary>
    /// Each slot is a child placed at (2·i, 5, 0). The container's m_EmplacementContainer is its
    /// own transform, so its Emplacements are those children in order.
    /// </summary>
    static ExampleContainer Box(Color c, int slots)
    {
        var go = new GameObject("box", typeof(SpriteRenderer));
        for (int i = 0; i < slots; i++) Slot(new Vector3(2 * i, 5, 0)).transform.SetParent(go.transform);
        return Add<ExampleContainer>(go, "m_renderer", go.GetComponent<SpriteRenderer>(), "color", c, "m_EmplacementContainer", go.transform);
    }
    /// <summary>
    /// Slots and occupants show their state through their SpriteRenderer colour.
    /// </summary>
    static Color Tint(Component c) => c.GetComponent<SpriteRenderer>().color;

    /// <summary>
    /// Entering fills the first free slot of the matching container. The slot and occupant then
    /// point at each other, the slot takes the red tint, and the occupant moves onto it. Exiting
    /// clears both links, tints the slot white, and sends the occupant back to (-5,0,0).
    /// </summary>
    [Fact]
    public void J24_ExampleManager_OccupantEntersFirstFreeSlotOfContainer_AndExitsHome()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var box = Box(Color.red, 2);
        var occ = Occ(Color.red, new Vector3(-5, 0, 0));
        var manager = Make<ExampleManager>("emplacements", new List<ExampleContainer> { box }, "occupants", new List<ExampleOccupant> { occ });

        manager.OccupantEnter();
        var slot = box.Emplacements[0];
        Assert.Same(occ, slot.Occupant);
        Assert.Same(slot, occ.Emplacement);
        Assert.Equal(new[] { occ }, box.Occupants);
        Assert.Equal(Color.red, Tint(slot));
        Near(slot.transform.position, occ.transform.position);

        manager.OccupantExit();
        Assert.Null(slot.Occupant);
        Assert.Null(occ.Emplacement);
        Assert.Empty(box.Occupants);
        Assert.Equal(Color.white, Tint(slot));
        Near(new Vector3(-5, 0, 0), occ.transform.position);

        // A built handler going to an inside slot takes the inside sorting layer.
        var walker = Object.Instantiate(Add<Walker>(new GameObject("walker", typeof(SortingGroup)), "m_Layer", E_LayerType.Character));
        walker.AddEmplacement(E_EmplacementType.Working, Add<ExampleEmplacement>(new GameObject("in"), "m_IsInside", true));
        walker.GoToEmplacement(E_EmplacementType.Working);
        Assert.Equal("Character_Inside", walker.GetComponent<SortingGroup>().sortingLayerName);
    }

    /// <summary>
    /// In the first case a red occupant enters a free red container. In the second a blue occupant
    /// is refused. In the third a red occupant is refused because the single slot already holds
    /// another. ok is false on refusal, and the slot keeps its earlier occupant or stays empty.
    /// </summary>
    [Theory]
    [InlineData(true, false, true)]
    [InlineData(false, false, false)] // the container refuses another colour
    [InlineData(true, true, false)]   // every child slot is taken
    public void Container_IsAvailableOnlyForItsColour_WithAFreeChildSlot(bool sameColour, bool full, bool expected)
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var box = Box(Color.red, 1);
        var first = full ? Occ(Color.red, Vector3.zero) : null;
        first?.Enter(box);
        var occ = Occ(sameColour ? Color.red : Color.blue, Vector3.zero);
        occ.TryEnter(box, out bool ok);
        Assert.Equal(expected, ok);
        Assert.Same(expected ? occ : first, box.Emplacements[0].Occupant);
    }

    /// <summary>
    /// Fill and Enter force the entry and send the old occupant home to (-5,0,0). TryFill and
    /// TryEnter report false and change nothing. A placed occupant's own tint reads white while the
    /// slot shows its colour; a refused occupant keeps its blue.
    /// </summary>
    [Theory]
    [InlineData("Fill", true)]
    [InlineData("TryFill", false)]
    [InlineData("Enter", true)]
    [InlineData("TryEnter", false)]
    public void OccupiedSlot_IsTakenOnlyByForcedEntry_WhichSendsTheOldOccupantHome(string how, bool evicts)
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var slot = Slot(new Vector3(3, 3, 0));
        var old = Occ(Color.red, new Vector3(-5, 0, 0));
        var next = Occ(Color.blue, new Vector3(5, 0, 0));
        old.Enter(slot);
        bool ok = true;
        if (how == "Fill") slot.Fill(next);
        else if (how == "TryFill") slot.TryFill(next, out ok);
        else if (how == "Enter") next.Enter(slot);
        else next.TryEnter(slot, out ok);
        Assert.Equal(evicts, ok);
        Assert.Same(evicts ? next : old, slot.Occupant);
        Assert.Equal(evicts ? Color.blue : Color.red, Tint(slot));
        Assert.Equal(!evicts, old.Emplacement == slot);
        Near(evicts ? new Vector3(-5, 0, 0) : new Vector3(3, 3, 0), old.transform.position);
        Assert.Equal(evicts ? Color.white : Color.blue, Tint(next));
    }

    /// <summary>
    /// Filling the second slot takes the occupant out of the first, which turns white. Empty then
    /// turns the second slot white as well.
    /// </summary>
    [Fact]
    public void Fill_PullsTheOccupantOutOfItsPreviousSlot()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var first = Slot(Vector3.zero);
        var second = Object.Instantiate(Slot(new Vector3(4, 0, 0))); // as built: no OnValidate on the copy
        var occ = Occ(Color.red, new Vector3(-5, 0, 0));
        first.Fill(occ);
        second.Fill(occ);
        Assert.Null(first.Occupant);
        Assert.Equal(Color.white, Tint(first));
        Assert.Same(second, occ.Emplacement);
        Near(new Vector3(4, 0, 0), occ.transform.position);
        Assert.Equal(Color.red, Tint(second));
        second.Empty();
        Assert.Equal(Color.white, Tint(second));
    }

    /// <summary>
    /// The container's Occupants list follows slot order: a goes into slot 0 through TryEnter, and
    /// b into slot 1 through the container's TryFill. Emptying slot 0 drops a from the list, clears
    /// its emplacement, and sends it home.
    /// </summary>
    [Fact]
    public void Container_ListsTheOccupantsOfItsSlots_UntilTheyLeave()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var box = Box(Color.red, 2);
        var a = Occ(Color.red, new Vector3(-5, 0, 0));
        var b = Occ(Color.red, new Vector3(-6, 0, 0));
        a.TryEnter(box, out bool okA);
        box.TryFill(b, out bool okB);
        Assert.True(okA && okB);
        Assert.Same(b, box.Emplacements[1].Occupant);
        Assert.Equal(new[] { a, b }, box.Occupants);
        box.Emplacements[0].Empty();
        Assert.Equal(new[] { b }, box.Occupants);
        Assert.Null(a.Emplacement);
        Near(new Vector3(-5, 0, 0), a.transform.position);
    }
}

/// <summary>
/// Test component that records behaviour activations and actions in Log and keeps the last
/// behaviour activated in Current.
/// </summary>
public class Mover : MonoBehaviour, I_ActorComponent
{
    public List<string> Log = new List<string>();
    public SO_Behaviour Current;
    public void Activate(bool on) { }
    public Actor GetActor() => GetComponent<Actor>();
}
/// <summary>
/// A second actor component type, used to aim a behaviour at a component that has no active
/// behaviour.
/// </summary>
public class Other : MonoBehaviour, I_ActorComponent { public void Activate(bool on) { } public Actor GetActor() => null; }
public class MoveBehaviour : SO_Behaviour<Mover>
{
    /// <summary>
    /// Logs the behaviour's object name followed by + or -, so an activated copy shows as
    /// "Walk(Clone)+".
    /// </summary>
    protected override void Activate(bool on, Mover m) { m.Log.Add(name + (on ? "+" : "-")); if (on) m.Current = this; }
}
public class OtherBehaviour : SO_Behaviour<Other> { protected override void Activate(bool on, Other o) { } }
public class Say : SO_ActionHandler<Mover> { public string Text; public override void DoAction(Mover m) => m.Log.Add(Text); }
/// <summary>
/// Logs "?" each time it is tested, so the tests can count how many conditions were evaluated.
/// </summary>
public class Flag : SO_ConditionHandler<Mover> { public bool Value; public override bool TestCondition(Mover m) { m.Log.Add("?"); return Value; } }
/// <summary>
/// Passes its conditions to the base TestConditions; the result picks between m_OnTrueActions and
/// m_OnFalseActions when the chooser's DoAction runs.
/// </summary>
public class AnyOf : SO_ActionChooser<Mover> { public SO_ConditionHandler[] Conditions; public override bool Choose(Mover m) => TestConditions(Conditions, m); }

public class ActionHandlingTests
{
    static MoveBehaviour Beh(string name) { var b = SO<MoveBehaviour>(); b.name = name; return b; }
    static SO_ActionHandler[] Says(string text) => new SO_ActionHandler[] { SO<Say>("Text", text) };
    /// <summary>
    /// Adds an Other component as well, so each actor carries two I_ActorComponents.
    /// </summary>
    static (Mover, Actor) NewActor(params SO_Behaviour[] behaviours)
    {
        var m = Make<Mover>();
        m.gameObject.AddComponent<Other>();
        return (m, Add<Actor>(m.gameObject, "m_Behaviours", behaviours));
    }

    /// <summary>
    /// SO_SetBehaviour runs the exit actions while the old clone is still active, then deactivates
    /// it. Next it activates a clone of the next behaviour and runs the enter actions. The old
    /// clone is gone after the step, while the source assets remain.
    /// </summary>
    [Fact]
    public void J25_SetBehaviour_SwapsTheClonedBehaviourOfItsComponent_BetweenExitAndEnterActions()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var walk = Beh("Walk");
        var run = Beh("Run");
        var (m, actor) = NewActor(walk);
        actor.ActivateBehaviors(true);
        var walking = m.Current;

        SO<SO_SetBehaviour>("m_OnExitActions", Says("exit"), "m_OnEnterActions", Says("enter"), "m_NextBehaviour", run).DoAction(actor);
        Engine.Step();

        Assert.Equal(new[] { "Walk(Clone)+", "exit", "Walk(Clone)-", "Run(Clone)+", "enter" }, m.Log);
        Assert.True(walking == null);
        Assert.True(walk != null && run != null);
    }

    /// <summary>
    /// Two actors sharing one asset each get their own clone. Deactivating one actor logs its "-"
    /// and, after the step, destroys only that actor's clone.
    /// </summary>
    [Fact]
    public void ActivatedBehaviours_AreClonesBoundToTheirActor_AndDeactivationDestroysThem()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var walk = Beh("Walk");
        var (m1, a1) = NewActor(walk);
        var (m2, a2) = NewActor(walk);
        a1.ActivateBehaviors(true);
        a2.ActivateBehaviors(true);
        var clone = m1.Current;
        Assert.NotSame(walk, clone);
        Assert.NotSame(clone, m2.Current);

        a1.ActivateBehaviors(false);
        Engine.Step();
        Assert.Equal(new[] { "Walk(Clone)+", "Walk(Clone)-" }, m1.Log);
        Assert.Equal(new[] { "Walk(Clone)+" }, m2.Log);
        Assert.True(clone == null);
        Assert.True(m2.Current != null && walk != null);
    }

    /// <summary>
    /// OtherBehaviour targets the Other component, which has no active behaviour. Nothing is
    /// swapped, so the Mover log holds only the first activation.
    /// </summary>
    [Fact]
    public void SetNewBehaviour_ForAComponentWithoutActiveBehaviour_IsIgnored()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var (m, actor) = NewActor(Beh("Walk"));
        actor.ActivateBehaviors(true);
        actor.SetNewBehaviour(SO<OtherBehaviour>());
        Engine.Step();
        Assert.Equal(new[] { "Walk(Clone)+" }, m.Log);
        Assert.True(m.Current != null);
    }

    /// <summary>
    /// Every condition is tested, logging one "?" each, before a branch runs. The true actions run
    /// if any condition passed, and an empty list of conditions takes the false branch.
    /// </summary>
    [Theory]
    [InlineData(new bool[0], "false")]
    [InlineData(new[] { false, false }, "false")]
    [InlineData(new[] { true, false }, "true")]
    [InlineData(new[] { false, true }, "true")]
    public void Chooser_RunsTrueActionsWhenAnyConditionPasses_AfterTestingThemAll(bool[] results, string branch)
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var (m, actor) = NewActor();
        var chooser = SO<AnyOf>("Conditions", results.Select(r => (SO_ConditionHandler)SO<Flag>("Value", r)).ToArray(),
            "m_OnTrueActions", Says("true"), "m_OnFalseActions", Says("false"));
        chooser.DoAction(actor);
        Assert.Equal(results.Select(_ => "?").Append(branch), m.Log);
    }
}

/// <summary>
/// Count tallies its Act calls. Elapsed returns true once the controller's countdown reaches
/// Seconds.
/// </summary>
public class Count : SC.Action { public int N; public override void Act(SC.StateController c) => N++; }
public class Elapsed : SC.Decision { public float Seconds; public override bool Decide(SC.StateController c) => c.CheckIfCountdownElapsed(Seconds); }

public class StateMachineTests
{
    /// <summary>
    /// Rec logs "&gt;" on enter, "~" on each tick and "&lt;" on exit, and gives the base State an
    /// exit callback that logs "done".
    /// </summary>
    class Rec : State
    {
        readonly List<string> log; readonly string n;
        public Rec(StateMachine sm, List<string> log, string n) : base(sm, () => log.Add(n + " done")) { this.log = log; this.n = n; }
        public override void EnterState() => log.Add(n + ">");
        public override void Tick() => log.Add(n + "~");
        public override void ExitState() => log.Add(n + "<");
    }
    /// <summary>
    /// OnExitCondition is a private field, read through reflection so the test can raise a state's
    /// own exit as its condition would.
    /// </summary>
    static void RaiseExit(State s) => ((System.Action)typeof(State).GetField("OnExitCondition", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(s))?.Invoke();

    /// <summary>
    /// Only the current state ticks. Entering a new state exits the old one without running its
    /// callback, while ExitState on the machine does run it ("B done"). In the second part, a state
    /// re-entered after B exits once when raised, and its callback runs once.
    /// </summary>
    [Fact]
    public void J26_StateMachine_TicksOnlyItsCurrentState_AndCallsBackWhenItExits()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var log = new List<string>();
        var sm = Make<StateMachine>();
        sm.EnterState(new Rec(sm, log, "A"));
        Engine.Step();
        sm.EnterState(new Rec(sm, log, "B"));
        Engine.Step();
        sm.ExitState();
        Engine.Step();
        Assert.Equal(new[] { "A>", "A~", "A<", "B>", "B~", "B<", "B done" }, log);

        log.Clear(); // a state entered again after another exits once on its own condition
        var a = new Rec(sm, log, "A");
        sm.EnterState(a);
        sm.EnterState(new Rec(sm, log, "B"));
        sm.EnterState(a);
        RaiseExit(a);
        Assert.Equal(new[] { "A>", "A<", "B>", "B<", "A>", "A<", "A done" }, log);
    }

    /// <summary>
    /// The handler works like the machine, but for substates: one substate ticks at a time.
    /// Entering a new substate exits the old one without its callback, and ExitSubstate runs the
    /// callback. Here S_Void only calls its callback.
    /// </summary>
    [Fact]
    public void SubstateHandler_RunsOneSubstateAtATime_UnderItsMachine()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var log = new List<string>();
        var sm = Make<StateMachine>();
        var handler = new SubstateHandler(sm);
        sm.EnterState(handler);
        handler.EnterSubstate(new Rec(sm, log, "A"));
        Engine.Step();
        handler.EnterSubstate(new Rec(sm, log, "B"));
        Engine.Step();
        handler.ExitSubstate();
        Engine.Step();
        handler.EnterSubstate(new S_Void(sm, () => log.Add("idle done")));
        handler.ExitSubstate();
        Assert.Equal(new[] { "A>", "A~", "A<", "B>", "B~", "B<", "B done", "idle done" }, log);

        log.Clear();
        var a = new Rec(sm, log, "A");
        handler.EnterSubstate(a);
        handler.EnterSubstate(new Rec(sm, log, "B"));
        handler.EnterSubstate(a);
        RaiseExit(a);
        Assert.Equal(new[] { "A>", "A<", "B>", "B<", "A>", "A<", "A done" }, log);
    }

    /// <summary>
    /// Elapsed's 0.09 s countdown becomes true on the fifth 0.02 s step, so each state acts 5 times
    /// before the switch. Over 20 steps that gives A, B, A, B and 10 acts for each Count. The false
    /// branch points at remain, which keeps the current state.
    /// </summary>
    [Fact]
    public void StateController_ActsEachFrame_AndSwitchesStateWhenItsCountdownElapses()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var remain = SO<SC.State>();
        var inA = SO<Count>();
        var inB = SO<Count>();
        var a = SO<SC.State>("m_Actions", new SC.Action[] { inA });
        var b = SO<SC.State>("m_Actions", new SC.Action[] { inB });
        SC.Transition[] After(SC.State next)
        {
            var t = new SC.Transition();
            Fields(t, "m_Decision", SO<Elapsed>("Seconds", 0.09f), "m_TrueState", next, "m_FalseState", remain);
            return new[] { t };
        }
        Fields(a, "m_Transitions", After(b));
        Fields(b, "m_Transitions", After(a));
        Make<SC.StateController>("m_UpdateState", a, "m_RemainState", remain);
        Steps(20); // 5 frames (0.1 s) in each state: A, B, A, B
        Assert.Equal((10, 10), (inA.N, inB.N));
    }
}

/// <summary>
/// Asset holding both dictionary types, so Object.Instantiate copies them through serialization.
/// </summary>
public class DictAsset : ScriptableObject
{
    public StringStringDictionary Names = new StringStringDictionary();
    public StringColorArrayDictionary Palettes = new StringColorArrayDictionary();
}

public class SerializableDictionaryTests
{
    /// <summary>
    /// The copy has its own dictionary instance holding the same pairs, and its colour array comes
    /// through as well. Ordering by key makes the comparison independent of enumeration order.
    /// </summary>
    [Fact]
    public void J27_Dictionaries_SurviveACopyThroughSerialization()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var asset = SO<DictAsset>();
        asset.Names["door"] = "porte";
        asset.Names["roof"] = "toit";
        asset.Palettes["sky"] = new[] { Color.blue, Color.white };
        var copy = Object.Instantiate(asset);
        Assert.NotSame(asset.Names, copy.Names);
        Assert.Equal(asset.Names.OrderBy(p => p.Key), copy.Names.OrderBy(p => p.Key));
        Assert.Equal(new[] { Color.blue, Color.white }, copy.Palettes["sky"]);
    }

    /// <summary>
    /// A rebuild from arrays of equal length replaces the contents, so "old" is gone and the later
    /// "k" value, "2", wins. After a rebuild the arrays are gone, and arrays of unequal length are
    /// ignored, so both later calls leave the keys k and new.
    /// </summary>
    [Fact]
    public void OnAfterDeserialize_RebuildsOnlyFromMatchingArrays_TheLaterKeyWinning()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var d = new StringStringDictionary { ["old"] = "x" };
        Fields(d, "m_keys", new[] { "k", "k" }, "m_values", new[] { "1", "2" });
        d.OnAfterDeserialize();
        Assert.Equal("2", Assert.Single(d).Value);
        d["new"] = "y";
        d.OnAfterDeserialize(); // the arrays were dropped by the rebuild
        Fields(d, "m_keys", new[] { "z" }, "m_values", new string[0]);
        d.OnAfterDeserialize(); // lengths differ
        Assert.Equal(new[] { "k", "new" }, d.Keys.OrderBy(k => k));
    }
}
