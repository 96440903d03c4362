// J28 movement and look helpers, J29 pooling.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Anima2D;
using Com.Common.Controls.Mouse;
using Com.Common.GUI.DragAndDrop;
using Com.Common.GUI.Interactables;
using Com.Diluvian.OccupationHandling.Scritpables;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static Kit;

public class MotionTests
{
    /// <summary>
    /// Walks a three-node rail (0,0,0), (4,0,0), (4,4,0). Each ComputeRailPositionRatio call takes
    /// a ratio within the current section, and a ratio of 1 moves the rail on to the next section.
    /// So 0.5 gives the midpoint of whichever section is current: (2,0,0) first, then (4,2,0).
    /// </summary>
    [Theory]
    [InlineData(E_RailModeType.Mode_1Cycle, 4f, true)] // stays on the last node and reports the end
    [InlineData(E_RailModeType.Mode_Yoyo, 2f, false)]  // turns back along the last section
    public void Rail_RunsSectionBySection_ThenStopsOrTurnsBack(E_RailModeType mode, float endY, bool finished)
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var nodes = new[] { Vector3.zero, new Vector3(4, 0, 0), new Vector3(4, 4, 0) }
            .Select(p => { var n = Make<NodeRail>(); n.transform.position = p; return n; }).ToList();
        var rail = Make<Rail>("m_nodes", nodes, "m_railModeType", mode);
        int ends = 0;
        // ends counts OnEndTravel raises, so the test can check that only the one-cycle mode
        // reports reaching the end.
        rail.OnEndTravel += () => ends++;
        Engine.Step();
        bool done = false;
        Near(new Vector3(2, 0, 0), rail.ComputeRailPositionRatio(0.5f));
        rail.ComputeRailPositionRatio(1f);
        Near(new Vector3(4, 2, 0), rail.ComputeRailPositionRatio(0.5f));
        // The ref overload is used at the end of the last section, where done reports whether
        // travel has finished. In Mode_1Cycle the next 0.5 still gives the end node (4,4,0), while
        // Mode_Yoyo comes back down to (4,2,0).
        rail.ComputeRailPositionRatio(1f, ref done);
        Near(new Vector3(4, endY, 0), rail.ComputeRailPositionRatio(0.5f));
        Assert.Equal(finished, done);
        Assert.Equal(finished ? 1 : 0, ends);
    }

    /// <summary>
    /// At 900 °/s the expected angle grows by 18° per step, which means each step is 0.02 s. 25
    /// steps make 450°, one full turn passed; 5 steps make 90° and no turn.
    /// </summary>
    [Theory]
    [InlineData(E_RotationDirection.CounterClockwise, 25, 1)] // 450°: one full turn passed
    [InlineData(E_RotationDirection.Clockwise, 5, 0)]
    public void RotatingElement_SpinsAtItsSpeed_AndSignalsEachFullTurn(E_RotationDirection dir, int frames, int turns)
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        int ends = 0;
        var onEnd = new UnityEvent();
        onEnd.AddListener(() => ends++);
        var r = Make<RotatingElement>("m_speed", 900f, "m_rotationDirection", dir, "OnEndCycle", onEnd);
        Steps(frames);
        Assert.Equal(turns, ends);
        // (int)dir supplies the sign of the expected turn around Vector3.back. The check compares
        // where the up vector ends up rather than the quaternions themselves, so two quaternions
        // that give the same rotation still match.
        Near(Quaternion.AngleAxis(18f * frames * (int)dir, Vector3.back) * Vector3.up, r.transform.rotation * Vector3.up);
    }

    /// <summary>
    /// The expected position is the target (3,4,0) plus the offset (0,1,-1), which is (3,5,-1).
    /// After the target is destroyed, the follower has to stay exactly there.
    /// </summary>
    [Fact]
    public void Follow_KeepsItsOffsetFromTheTarget_WhileThereIsOne()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var target = new GameObject("target").transform;
        var f = Make<Follow>();
        f.target = target;
        f.offset = new Vector3(0, 1, -1);
        target.position = new Vector3(3, 4, 0);
        Engine.Step();
        Near(new Vector3(3, 5, -1), f.transform.position);
        Object.DestroyImmediate(target.gameObject);
        Engine.Step();
        Near(new Vector3(3, 5, -1), f.transform.position);
    }

    /// <summary>
    /// An axis of -0.5 turns transform.right toward -x and sets Forward to 0.5, the size of the
    /// input. An axis of 0 keeps the facing at -1 with Forward 0. An axis of 1 turns it back to +x
    /// with Forward 1.
    /// </summary>
    [Fact]
    public void CharacterMotion_FacesTheAxisDirection_AndKeepsItWhenStopped()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var cm = Make<CharacterMotion>();
        var anim = cm.gameObject.AddComponent<Animator>();
        var seen = new List<(float facing, float forward)>();
        foreach (var axis in new[] { -0.5f, 0f, 1f })
        {
            Input.SetAxis("Horizontal", axis);
            Engine.Step();
            // Rounding to three decimals lets the facing compare exactly against ±1 in the tuple
            // check.
            seen.Add(((float)System.Math.Round(cm.transform.right.x, 3), anim.GetFloat("Forward")));
        }
        Assert.Equal(new[] { (-1f, 0.5f), (-1f, 0f), (1f, 1f) }, seen);
    }

    [Fact]
    public void MouseController_ProjectsThePointerOnTheWorldPlane()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var cam = Make<Camera>();
        cam.gameObject.tag = "MainCamera";
        cam.transform.position = new Vector3(3, 2, -10);
        Input.SetMousePosition(new Vector3(1920, 540, 0));
        // The expected point treats (1920,540) as the middle of the right edge of a 16:9 screen
        // with a 60° vertical field of view. The camera is 10 units from the z=0 plane, so x moves
        // by 10·tan30°·16/9 ≈ 10.26, and y stays at the camera's 2.
        Near(new Vector3(3 + 10 * Mathf.Tan(30 * Mathf.Deg2Rad) * 16f / 9f, 2, 0), MouseController.Position);
    }

    /// <summary>
    /// Height is the full view height on the plane z=0. From z=-10 with a 60° field it is
    /// 2·10·tan30° ≈ 11.55, and width is that height times 16/9. From z=-20 with 90° it becomes
    /// 2·20·tan45° = 40.
    /// </summary>
    [Fact]
    public void PerspectiveSafeZone_SizesTheViewAtZeroFromTheCamera()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var zone = Make<PerspectiveSafeZone>();
        float half = Mathf.Tan(30 * Mathf.Deg2Rad);
        zone.transform.position = new Vector3(0, 0, -10);
        Assert.Equal(20 * half * 16f / 9f, zone.Width, 3);
        Assert.Equal(20 * half, zone.Height, 3);
        zone.transform.position = new Vector3(0, 0, -20);
        zone.Camera.fieldOfView = 90;
        Assert.Equal(40 * 16f / 9f, zone.Width, 3);
        zone.Height = 12; // fits the field of view
        // Width then follows from the new height: 12·16/9 ≈ 21.33.
        Assert.Equal(12 * 16f / 9f, zone.Width, 3);
        Assert.Equal(12, zone.Height, 3);
    }

    /// <summary>
    /// The grid sits at (10,5) with 5-unit cells. (26,19.9) lies 16 and 14.9 from the origin, which
    /// gives cell (3,2). (9,4) is -1 from the origin on both axes and falls in cell (-1,-1), so
    /// indexing floors rather than truncating toward zero.
    /// </summary>
    [Theory]
    [InlineData(26f, 19.9f, 3, 2)]
    [InlineData(9f, 4f, -1, -1)] // left of and below the origin
    public void Grid_IndexesCellsFromItsOrigin(float x, float y, int ix, int iy)
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var grid = Make<Grid>();
        grid.transform.position = new Vector3(10, 5, 0);
        Assert.Equal(new Vector2Int(ix, iy), grid.GetIndexCellByPosition(new Vector3(x, y, 0)));
        // GetPositionCellByIndex returns the cell's lower-left corner, origin + 5·index. Indexing
        // that corner again gives the same cell, so each corner belongs to the cell it starts.
        var corner = grid.GetPositionCellByIndex(ix, iy);
        Near(new Vector3(10 + 5 * ix, 5 + 5 * iy, 0), corner);
        Assert.Equal(new Vector2Int(ix, iy), grid.GetIndexCellByPosition(corner));
    }

    /// <summary>
    /// Cell (2,-1) of a grid at the origin has its corner at (10,-5), and its centre lies 2.5
    /// further on each axis. GetCellPosition snaps to the nearest corner: 7.4/5 = 1.48 and 2.6/5 =
    /// 0.52 both round to 1, which gives (5,5).
    /// </summary>
    [Fact]
    public void Grid_CentresACellFromItsCorner_InItsOwnCells()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var grid = Make<Grid>();
        Near(new Vector3(12.5f, -2.5f, 0), grid.GetCellCenterPosition(grid.GetPositionCellByIndex(2, -1)));
        Near(new Vector3(5, 5, 0), grid.GetCellPosition(new Vector3(7.4f, 2.6f, 0)));
        grid.transform.position = new Vector3(10, 5, 1); // off the origin
        // Both results take the grid's z of 1, not the input's 0. (17.5,7.5) lies in the cell
        // cornered at (15,5) and is already that cell's centre. (17.4,7.6) is 1.48 and 0.52 cells
        // from the origin, so it snaps to the corner (15,10).
        Near(new Vector3(17.5f, 7.5f, 1), grid.GetCellCenterPosition(new Vector3(17.5f, 7.5f, 0)));
        Near(new Vector3(15, 10, 1), grid.GetCellPosition(new Vector3(17.4f, 7.6f, 0)));
    }
}

public class LookTests
{
    /// <summary>
    /// With a 2-step delay and speed 1, the renderer shows nothing for the first two steps. After
    /// that it shows one bank entry per step, beginning at index 1.
    /// </summary>
    [Fact]
    public void SpriteAnimator_WaitsItsDelay_ThenPlaysTheBankInOrder()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var sprites = Enumerable.Range(0, 4).Select(i => new Sprite("s" + i)).ToList();
        var anim = Add<SpriteAnimator>(new GameObject("a", typeof(SpriteRenderer)),
            "m_spriteBank", SO<SO_SpriteBank>("sprites", sprites), "m_speedFrame", 1f, "m_delayFrameBeforeStart", 2f);
        var shown = new List<Sprite>();
        for (int i = 0; i < 5; i++) { Engine.Step(); shown.Add(anim.GetComponent<SpriteRenderer>().sprite); }
        Assert.Equal(new[] { null, null, sprites[1], sprites[2], sprites[3] }, shown);
    }

    /// <summary>
    /// The switcher looks up the data entry for its m_categorie part and shows that entry's mesh at
    /// index m_frame. The Head entry has to be passed over, and a changed m_frame shows up on the
    /// next step.
    /// </summary>
    [Fact]
    public void SpriteAnimationSwitcher_ShowsTheFrameOfItsPart()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var bodies = Enumerable.Range(0, 3).Select(_ => SO<SpriteMesh>()).ToList();
        var data = SO<CharacterSpriteData>();
        data.m_spriteDatas.Add(new SpriteDatas(E_CharacterPartType.Head, new List<SpriteMesh> { SO<SpriteMesh>() }));
        data.m_spriteDatas.Add(new SpriteDatas(E_CharacterPartType.Body, bodies));
        var sw = Make<SpriteAnimationSwitcher>("m_categorie", E_CharacterPartType.Body, "data", data, "m_frame", 2);
        var mesh = sw.GetComponent<SpriteMeshInstance>();
        Engine.Step();
        Assert.Same(bodies[2], mesh.spriteMesh);
        sw.m_frame = 0;
        Engine.Step();
        Assert.Same(bodies[0], mesh.spriteMesh);
    }

    /// <summary>
    /// The two pieces sit 10 units apart, forming a strip 20 units long; with a target at 50 and
    /// scale 1 their local centres are 5 and 15. The layer's y follows the target at a factor of
    /// 0.25, so 8·0.25 = 2. With scale 2, a target at 100 lands the pieces where a target at 50
    /// does with scale 1.
    /// </summary>
    [Theory]
    [InlineData(50f, 1f, 5f, 15f)]
    [InlineData(-30f, 1f, 5f, -5f)] // a sprite past the left end wraps to the right
    [InlineData(70f, 1f, 15f, 5f)]  // and past the right end to the left
    [InlineData(100f, 2f, 5f, 15f)] // scrolled in local units
    public void SpriteCycleParallax_ScrollsALoopingStripWithItsTarget(float targetX, float scale, float x0, float x1)
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var target = new GameObject("target").transform;
        target.position = new Vector3(targetX, 8, 0);
        var layer = new GameObject("layer");
        layer.transform.localScale = new Vector3(scale, 1, 1);
        SpriteRenderer Piece()
        {
            var sr = new GameObject("piece").AddComponent<SpriteRenderer>();
            sr.sprite = new Sprite("p", 10, 1);
            sr.transform.SetParent(layer.transform, false);
            return sr;
        }
        var pieces = new List<SpriteRenderer> { Piece(), Piece() };
        Add<SpriteCycle>(layer, "spriteRenderers", pieces);
        Add<SpriteCycleParallax>(layer, "target", target, "factor", new Vector2(0.5f, 0.25f));
        Engine.Step();
        // Rounding to three decimals makes the float comparison exact.
        Assert.Equal(new[] { x0, x1 }, pieces.Select(p => (float)System.Math.Round(p.transform.localPosition.x, 3)));
        Assert.Equal(2f, layer.transform.localPosition.y, 3);
    }

    /// <summary>
    /// The entry struct and the occupation enum are private nested types, so the array is built
    /// through reflection. Duplicate Farmer entries resolve to the last one listed. An occupation
    /// with no entry gives null, while "Pilot" makes GetSprite throw ArgumentException.
    /// </summary>
    [Fact]
    public void OccupationSpriteSet_GivesTheLastSpriteListedForAnOccupation()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var t = typeof(SO_OccupationSpriteSet);
        var entry = t.GetNestedType("Str_OccupationData", BindingFlags.NonPublic);
        var kind = t.GetNestedType("E_OccupationType", BindingFlags.NonPublic);
        var sprites = new[] { new Sprite("farm"), new Sprite("fish"), new Sprite("farm2") };
        var names = new[] { "Farmer", "Fisherman", "Farmer" };
        var datas = System.Array.CreateInstance(entry, 3);
        for (int i = 0; i < 3; i++)
        {
            var e = System.Activator.CreateInstance(entry);
            entry.GetField("type").SetValue(e, System.Enum.Parse(kind, names[i]));
            entry.GetField("sprite").SetValue(e, sprites[i]);
            datas.SetValue(e, i);
        }
        // The asset is created between BeginLoad and EndLoad, as Kit.Add does for components, so
        // m_Datas is in place before the asset's load-time callbacks run.
        Engine.BeginLoad();
        var set = SO<SO_OccupationSpriteSet>("m_Datas", datas);
        Engine.EndLoad();
        Assert.Same(sprites[2], set.GetSprite("Farmer"));
        Assert.Same(sprites[1], set.GetSprite("Fisherman"));
        Assert.Null(set.GetSprite("Lumberjack"));
        Assert.Throws<System.ArgumentException>(() => set.GetSprite("Pilot"));
    }
}

public class PoolTests
{
    const E_PoolEnum Item = E_PoolEnum.ResourceItem, Hover = E_PoolEnum.FX_Hover;

    /// <summary>
    /// Builds a prefab, with any extra components, whose PoolObject carries the pool key in its
    /// private _typeObject.
    /// </summary>
    static GameObject Prefab(E_PoolEnum key, params System.Type[] extra)
    {
        var go = new GameObject(key.ToString(), extra);
        Engine.MarkAsPrefab(go);
        Fields(go.AddComponent<PoolObject>(), "_typeObject", key);
        return go;
    }
    /// <summary>
    /// Sets up a PoolManager with a single entry of count objects for the key, building a fresh
    /// prefab when none is given.
    /// </summary>
    static PoolManager Pool(E_PoolEnum key, int count, GameObject prefab = null)
    {
        var data = SO<SO_PoolData>();
        data.m_datas.Add(new PoolData(key, prefab ?? Prefab(key), count));
        return Make<PoolManager>("m_poolData", data);
    }

    /// <summary>
    /// The pool's first child holds the idle objects. With one object pooled, a reuse given a
    /// parent moves that object under the parent. The next reuse finds the pool empty and makes a
    /// new object under the holder. Disposing the first object deactivates it and puts it back
    /// under the holder, and it is then the one handed out next.
    /// </summary>
    [Fact]
    public void J29_Pool_HandsOutItsObjects_GrowsWhenEmpty_AndTakesThemBack()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var pool = Pool(Item, 1);
        var holder = pool.transform.GetChild(0);
        var parent = new GameObject("parent").transform;
        var first = pool.ReuseObject(Item, new Vector3(1, 2, 0), Quaternion.identity, null, parent);
        Assert.True(first.activeSelf);
        Assert.Same(parent, first.transform.parent);
        Near(new Vector3(1, 2, 0), first.transform.position);

        var grown = pool.ReuseObject(Item, Vector3.zero, Quaternion.identity);
        Assert.NotSame(first, grown);
        Assert.True(grown.activeSelf);
        Assert.Same(holder, grown.transform.parent);

        first.GetComponent<PoolObject>().DisposeObject();
        Assert.False(first.activeSelf);
        Assert.Same(holder, first.transform.parent);
        Assert.Same(first, pool.ReuseObject(Item, Vector3.zero, Quaternion.identity));
    }

    /// <summary>
    /// Each lifetime is 0.09 s: a fixed delay, the particle system's duration, or the animator
    /// state's length. At 0.02 s per step, the object is still active after 4 steps (0.08 s). After
    /// the 5th step (0.10 s) it is back in the holder, inactive.
    /// </summary>
    [Theory]
    [InlineData("seconds")]
    [InlineData("particles")]
    [InlineData("animation")]
    public void ReuseAndDispose_ReturnsTheObjectAfterItsLifetime(string lifetime)
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var prefab = Prefab(Item, typeof(ParticleSystem), typeof(Animator));
        var main = prefab.GetComponent<ParticleSystem>().main;
        main.duration = 0.09f;
        prefab.GetComponent<Animator>().stateLength = 0.09f;
        var pool = Pool(Item, 1, prefab);
        var go = lifetime == "seconds" ? pool.ReuseAndDisposeObject(Item, 0.09f)
            : lifetime == "particles" ? pool.ReuseAndDisposeObjectParticleSystem(Item)
            : pool.ReuseAndDisposeObjectAnimation(Item);
        Steps(4);
        Assert.True(go.activeSelf);
        Engine.Step();
        Assert.False(go.activeSelf);
        Assert.Same(pool.transform.GetChild(0), go.transform.parent);
        Assert.Same(go, pool.ReuseObject(Item));
    }

    /// <summary>
    /// Disposing the object by hand and then reusing it has to drop its pending 0.09 s dispose, so
    /// it is still active 10 steps (0.2 s) later.
    /// </summary>
    [Fact]
    public void ReusedObject_DoesNotInheritItsLastLifetime()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var pool = Pool(Item, 1);
        var go = pool.ReuseAndDisposeObject(Item, 0.09f);
        go.GetComponent<PoolObject>().DisposeObject();
        Assert.Same(go, pool.ReuseObject(Item));
        Steps(10);
        Assert.True(go.activeSelf);
    }

    /// <summary>
    /// The hover FX is found as a PoolObject somewhere under the interactable.
    /// </summary>
    static PoolObject Fx(Component c) => c.GetComponentInChildren<PoolObject>();

    /// <summary>
    /// The player controller switches between the two Controller components and enables only the
    /// current one. Hover pulls the FX from the Hover pool, a click hands control to the drag
    /// controller, and DoEndDrag gives it back to the classic one.
    /// </summary>
    [Fact]
    public void J28_Draggable_ShowsHoverFxFromThePool_DragsOnClick_AndReturnsToNormalModeAfter()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var classic = Make<Controller>();
        var drag = Make<Controller>();
        Make<PlayerController>("m_classicController", classic, "m_dragAndDropController", drag);
        PlayerController.Instance.LaunchClassicController();
        Pool(Hover, 1);
        var item = Make<Draggable>("m_InteractableFX", Hover);

        item.OnHover();
        Assert.True(Fx(item) != null && Fx(item).gameObject.activeSelf);
        item.OnClick();
        Assert.Same(drag, Controller.m_CurrentController);
        Assert.True(drag.enabled && !classic.enabled);
        item.DoEndDrag();
        Assert.Same(classic, Controller.m_CurrentController);
        Assert.True(classic.enabled && !drag.enabled);
    }

    /// <summary>
    /// A second hover while one FX is already shown adds no more, and exit returns that FX,
    /// inactive, to the pool's holder. With its BoxCollider2D disabled, the interactable shows no
    /// FX on hover; passing true makes the check count inactive children too.
    /// </summary>
    [Fact]
    public void FXInteractable_ShowsOneFxWhileHoveredAndInteractable()
    {
        Engine.Reset(); Engine.ThrowExceptions = true;
        var pool = Pool(Hover, 2);
        var a = Make<FXInteractable>("m_InteractableFX", Hover);
        a.OnHover();
        a.OnHover();
        var fx = Assert.Single(a.GetComponentsInChildren<PoolObject>());
        a.OnExit();
        Assert.False(fx.gameObject.activeSelf);
        Assert.Same(pool.transform.GetChild(0), fx.transform.parent);

        var off = Make<FXInteractable>("m_InteractableFX", Hover);
        off.GetComponent<BoxCollider2D>().enabled = false;
        off.OnHover();
        Assert.Empty(off.GetComponentsInChildren<PoolObject>(true));
    }
}
