/*
 * Drives level 1 and the menus to check visual effects and input. The effects covered are pooled
 * floating damage numbers, mouse drag gestures, the grid placement of roadside trees and stones,
 * menu tweens and fades, the loading strip, the shaker, the map toggle, the settings click sound,
 * the attribute bar pulse and the level slider's dots. ToLevel seeds Unity's random generator
 * before entering the level, so spawned layouts and random draws repeat from run to run. The Drag
 * helper attaches recording handlers to Gesture's static events only while its commands run.
 * Several checks read positions and colours partway through a tween and assert a range rather than
 * an exact value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests
{
    /// <summary>Into level 1, with the random draws fixed.</summary>
    static void ToLevel(int seed = 7)
    {
        // The seed is set before the level loads, so every draw made while the level builds
        // repeats, which the tree test depends on.
        UnityEngine.Random.InitState(seed);
        TestGame.Run("call MainPanel.OpenGameCareer", "seconds 1", "click Level_1", "frames 1");
    }

    static Vector3 Pos(string name)
    {
        return TestGame.Find(name).transform.localPosition;
    }

    static Color Colour(string name)
    {
        return TestGame.Find(name).GetComponent<Graphic>().color;
    }

    [Fact]
    public void ShowDamageFloatsAPooledNumberUpWhileItFadesThenGivesItBack()
    {
        TestGame.Start();
        TestGame.ToMainMenu();
        ToLevel();
        Transform manager = TestGame.Find("UIFloatNumberManager").transform;
        Transform pool = TestGame.Find("FloatNumberPool").transform;

        // The arguments are the position 10,20,0 and the text -50. Taking the number out of the
        // pool drops the pool from 5 to 4 children.
        TestGame.Run("call UIFloatNumberManager.ShowDamage 10,20,0 -50");
        UIFloatNumber number = manager.GetChild(0).GetComponent<UIFloatNumber>();
        Assert.Equal("-50", number.txtContent.text);
        Assert.Equal(4, pool.childCount);
        TestGame.Run("seconds 0.5");
        // Over one second the number rises from y 20 to 120, so at 0.5 seconds it sits between 60
        // and 80 with its alpha partly faded.
        Assert.InRange(number.transform.localPosition.y, 60f, 80f);
        Assert.InRange(number.txtContent.color.a, 0.1f, 0.9f);

        TestGame.Run("seconds 0.5");
        // At the end it sits exactly at 20 + 100 = 120, fully transparent and inactive, and is
        // back in the pool, which has 5 children again.
        Assert.Equal(new Vector3(10, 120, 0), number.transform.localPosition);
        Assert.Equal(0f, number.txtContent.color.a);
        Assert.False(number.gameObject.activeSelf);
        Assert.Equal(0, manager.childCount);
        Assert.Equal(5, pool.childCount);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ASixthNumberWhileFiveAreUpIsACopyAndAllSixComeBack()
    {
        TestGame.Start();
        TestGame.ToMainMenu();
        ToLevel();
        for (int i = 1; i <= 6; i++)
        {
            // Each call puts number i at x = i with the text "-i", so the sixth call asks for one
            // more than the five the pool gave out.
            TestGame.Run("call UIFloatNumberManager.ShowDamage " + i + ",0,0 -" + i);
        }
        Transform manager = TestGame.Find("UIFloatNumberManager").transform;
        Assert.Equal(6, manager.childCount);
        Assert.Equal("-6", manager.GetChild(5).GetComponent<UIFloatNumber>().txtContent.text);

        TestGame.Run("seconds 1.2");
        Assert.Equal(0, manager.childCount);
        // All six are returned after 1.2 seconds, so the pool grows to 6 with the extra copy.
        Assert.Equal(6, TestGame.Find("FloatNumberPool").transform.childCount);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>Runs the commands with the drag events recorded.</summary>
    static void Drag(List<DragInfo> drags, List<Vector2> ends, params string[] commands)
    {
        // The handlers are kept in locals so the exact same delegates can be removed afterwards.
        Gesture.DraggingHandler onDrag = d => drags.Add(d);
        Gesture.DraggingEndHandler onEnd = p => ends.Add(p);
        Gesture.onDraggingEvent += onDrag;
        Gesture.onDraggingEndEvent += onEnd;
        try
        {
            TestGame.Run(commands);
        }
        finally
        {
            // Gesture's events are static, so the finally block unsubscribes even when a command
            // throws; otherwise later tests would keep adding to stale lists.
            Gesture.onDraggingEvent -= onDrag;
            Gesture.onDraggingEndEvent -= onEnd;
        }
    }

    [Fact]
    public void AMouseDragSendsEachMoveWithItsDeltaAndOneEnd()
    {
        TestGame.Start();
        TestGame.ToMainMenu();
        ToLevel();
        var drags = new List<DragInfo>();
        var ends = new List<Vector2>();
        Drag(drags, ends, "mouse down 100 100", "mouse move 130 140", "mouse move 160 150", "mouse up 160 150");

        // Each delta is measured from the previous position: (130,140) - (100,100) = (30,40), then
        // (160,150) - (130,140) = (30,10). A left-button drag reports type 1, and the release
        // sends a single end at (160,150).
        Assert.Equal(2, drags.Count);
        Assert.Equal(1, drags[0].type);
        Assert.Equal("(130, 140) (30, 40)", drags[0].pos + " " + drags[0].delta);
        Assert.Equal("(160, 150) (30, 10)", drags[1].pos + " " + drags[1].delta);
        Assert.Equal("(160, 150)", string.Join(" ", ends));
    }

    [Fact]
    public void APressWithoutAMoveSendsNothingAndTheRightButtonDragsAsType2()
    {
        TestGame.Start();
        TestGame.ToMainMenu();
        ToLevel();
        var drags = new List<DragInfo>();
        var ends = new List<Vector2>();
        // A press and release at the same spot, with three frames between them, produces neither a
        // drag nor an end.
        Drag(drags, ends, "mouse down 50 50", "frames 3", "mouse up 50 50");
        Assert.Empty(drags);
        Assert.Empty(ends);

        // The trailing 1 on each mouse command uses the right button: a move from x 50 to 40
        // reports type 2 with a delta of (-10, 0).
        Drag(drags, ends, "mouse down 50 50 1", "mouse move 40 50 1", "mouse up 40 50 1");
        Assert.Equal("2 (-10, 0)", drags[0].type + " " + drags[0].delta);
        Assert.Single(ends);
    }

    [Fact]
    public void TreesAndStonesStandOnFreeGridSlotsOnBothRoadSides()
    {
        TestGame.Start();
        TestGame.ToMainMenu();
        // 32 children are 16 slots on each side, made of 4 x values times 4 distances along z,
        // with the side given by the sign of z.
        ToLevel(153);   // rolls more than the 16 slots of a side: every slot is taken, the rest skipped
        Transform spawner = TestGame.Find("TreeSpawner").transform;
        Assert.Equal(32, spawner.childCount);
        var slots = new HashSet<string>();
        int treesRight = 0, treesLeft = 0;
        for (int i = 0; i < spawner.childCount; i++)
        {
            Transform t = spawner.GetChild(i);
            Vector3 p = t.localPosition;
            bool tree = t.name.StartsWith("tree");
            // Every object must sit on the grid: x is one of 4 values and |z| one of 4 distances.
            // Trees sit at height 0.65 and stones at 0.
            Assert.Contains(p.x, new[] { -7f, -3.5f, 0f, 3.5f });
            Assert.Contains(Math.Abs(p.z), new[] { 13f, 25.5f, 38f, 50.5f });
            Assert.Equal(tree ? 0.65f : 0f, p.y);
            // HashSet.Add returns false for a key it already holds, so a second object on the same
            // x,z slot fails the assertion.
            Assert.True(slots.Add(p.x + "," + p.z), "two objects on one slot");
            treesRight += tree && p.z > 0 ? 1 : 0;
            treesLeft += tree && p.z < 0 ? 1 : 0;
        }
        Assert.True(treesRight > 0);
        // The same number of trees on both sides is expected.
        Assert.Equal(treesRight, treesLeft);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void MenuItemsSlideSpreadAndFade()
    {
        TestGame.Start();
        TestGame.Run("seconds 1.5");
        // On the entry screen after 1.5 seconds the play button has settled at y -200 and the glow
        // has grown to between 0.2 and 0.4.
        Assert.Equal(new Vector3(0, -200, 0), Pos("btnPlay"));
        Assert.InRange(TestGame.Find("entryGlow").transform.localScale.x, 0.2f, 0.4f);
        List<UIVertex> mesh = TestGame.Find("lblTouchToStart").GetComponent<Text>().BuildMesh();
        // UIVertex colours are bytes, so the first two vertices print red as 0 and 255, which
        // means the text's colour is not uniform across its mesh.
        Assert.Equal("0 255", mesh[0].color.r + " " + mesh[1].color.r);
        TestGame.Run("call UISpread.Show 0 true ToOne", "seconds 1.5");
        Assert.InRange(Colour("entryGlow").a, 0.1f, 0.9f);

        TestGame.ToMainMenu();
        Assert.Equal(Vector3.zero, Pos("btnPlay"));
        Assert.Equal(Vector3.zero, Pos("topPanel"));
        // The O key hides the top panel, which ends at y 3500 after half a second.
        TestGame.Run("key O", "seconds 0.5");
        Assert.False(TestGame.Active("topPanel"));
        Assert.Equal(new Vector3(0, 3500, 0), Pos("topPanel"));

        TestGame.Run("call MainPanel.OpenGameMode", "frames 8");
        // Eight frames after the mode screen opens the common background is partway through its
        // fade. Once ControlBGisActive runs it ends fully opaque, with backGround at 0.8.
        Assert.InRange(Colour("commonBackground").a, 0.1f, 0.9f);
        TestGame.Run("seconds 0.5", "call UIManager.ControlBGisActive true", "seconds 1");
        Assert.Equal(1f, Colour("commonBackground").a);
        Assert.Equal(0.8f, Colour("backGround").a);
        TestGame.Run("call MainPanel.BackToMain", "seconds 0.5");
        Assert.False(TestGame.Active("commonBackground"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void InALevelTheStripTurnsTheShakerSettlesAndTheMapToggles()
    {
        TestGame.Start();
        TestGame.ToMainMenu();
        ToLevel();
        Material strip = TestGame.Find("loadingStrip").GetComponent<Image>().material;
        var offsets = new List<float>();
        // Samples the strip's texture offset every frame while the loading panel is up, recording
        // a value only when it differs from the last one recorded. A later return to an earlier
        // value would be recorded again.
        while (TestGame.Active("loadingPanel"))
        {
            TestGame.Run("frames 1");
            float y = strip.GetTextureOffset("_MainTex").y;
            if (offsets.Count == 0 || offsets[offsets.Count - 1] != y)
            {
                offsets.Add(y);
            }
        }
        // The offset steps by quarters: 0, 0.25, 0.5, 0.75.
        Assert.Equal("0 0.25 0.5 0.75", string.Join(" ", offsets));

        Vector3 origin = TestGame.Find("UIShaker").transform.position;
        TestGame.Run("call UIShaker.Shake");
        Assert.NotEqual(origin, TestGame.Find("UIShaker").transform.position);
        TestGame.Run("seconds 0.5");
        // Half a second after Shake the shaker is back exactly at its starting position, not just
        // near it.
        Assert.Equal(origin, TestGame.Find("UIShaker").transform.position);

        // Each OnDisableMap call flips the map node, so two calls leave it shown again.
        TestGame.Run("call UIGraphicsDebug.OnDisableMap");
        Assert.False(TestGame.Active("mapNode"));
        TestGame.Run("call UIGraphicsDebug.OnDisableMap");
        Assert.True(TestGame.Active("mapNode"));
    }

    [Fact]
    public void TheSettingsButtonClicksAndOpensTheWindowItsCloseButtonHides()
    {
        TestGame.Start();
        PlayerData.instance.newBie = false;
        TestGame.Restart();
        TestGame.ToMainMenu();
        AudioSource click = TestGame.Find("BtnSetting").GetComponent<AudioSource>();
        TestGame.Run("click BtnSetting");
        // The button's own AudioSource plays on the click, and the same click opens the settings
        // window.
        Assert.True(click.isPlaying);
        Assert.True(TestGame.Active("settingWindow"));
        TestGame.Run("click btnCloseSetting");
        Assert.False(TestGame.Active("settingWindow"));

        click.Stop();
        // enableSound is static, so the finally block restores it even if the assertion fails;
        // otherwise later tests would run muted.
        GameStateManager.enableSound = false;
        try
        {
            TestGame.Run("click BtnSetting");
            Assert.False(click.isPlaying);
        }
        finally
        {
            GameStateManager.enableSound = true;
        }
    }

    [Fact]
    public void AnUpgradedBarPulsesGreenAndTheLevelDotsMarkThePage()
    {
        TestGame.Start();
        TestGame.ToMainMenu();
        // Five frames after Show, the current value reads 110 in full green and is scaled above 1.
        // By 0.4 seconds the pulse has ended, with scale 1 and green back to 178/255.
        TestGame.Run("call UIController.OpenGaragePanel", "frames 2", "call attrBar0:UIEnergyBar.Show 1 100 140 4 0 true", "frames 5");
        Text value = TestGame.Find("attrBar0").transform.Find("txtCurVal").GetComponent<Text>();
        Assert.Equal("110", value.text);
        Assert.Equal(1f, value.color.g);
        Assert.True(value.transform.localScale.x > 1f);
        TestGame.Run("seconds 0.4");
        Assert.Equal(Vector3.one, value.transform.localScale);
        Assert.Equal(178 / 255f, value.color.g);

        TestGame.Run("call UIController.OnClickBack", "call MainPanel.OpenGameCareer", "seconds 1", "call UISlider.SetIndex 2");
        UISlider dots = TestGame.Find("levelSlider").GetComponent<UISlider>();
        Assert.Equal(6, dots.imgPoints.Length);
        // Only the dot at the set index (2) uses pointSprites[0]; the other five dots use
        // pointSprites[1].
        for (int i = 0; i < dots.imgPoints.Length; i++)
        {
            Assert.Same(dots.pointSprites[i == 2 ? 0 : 1], dots.imgPoints[i].sprite);
        }
    }
}
