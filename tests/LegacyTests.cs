/*
 * Tests that drive the older gameplay and menu components already placed in the loaded scene. Each
 * test finds its component with FindObjectOfType and triggers handlers by name with Click or by
 * direct calls. It moves time forward with Player.Wait or single Engine.Step frames, then asserts
 * on the component's public fields. Pool counts are read from PoolManager.Pools by pool name. Some
 * tests change shared static state (the system language, Console output, the IsLog flag) and put
 * it back before they end.
 */
using System;
using System.IO;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The components left from the earlier game, each on its object in the Main scene.</summary>
public class LegacyTests : GameTest
{
    /// <summary>
    /// Returns whatever Object.FindObjectOfType gives, so a component missing from the scene
    /// surfaces as a null failure at its first use in the test.
    /// </summary>
    static T Find<T>() where T : Component => Object.FindObjectOfType<T>();

    // Combos count inside the window read from the balance data, then reset.
    [Fact]
    public void ComboCountsInsideItsWindow()
    {
        var combo = Find<ComboManager>();
        // comboTime is zeroed first so the next assert proves Reset reloads the window (3 s) and
        // damage (0.1) from the balance data instead of keeping an earlier value.
        combo.comboTime = 0;
        combo.Reset();
        Assert.Equal(3, combo.comboTime);
        Assert.Equal(0.1f, combo.comboDamage);
        Click("ComboManager.AddCombo");
        Player.Wait(2);
        Click("ComboManager.AddCombo");
        Assert.Equal(2, combo.comboCount);
        // Index 1 is the image for a count of two: after n combos, ComboImgs[n - 1] is the one
        // checked.
        Assert.True(combo.ComboImgs[1].activeSelf);
        // Timeline: the adds come at 0 s and 2 s. At 4 s the count is still 2, only 2 s after the
        // last add, so the 3 s window restarts on each add. At 5.1 s, 3.1 s after the last add, it
        // drops to 0 and every image hides.
        Player.Wait(2);
        Assert.Equal(2, combo.comboCount);
        Player.Wait(1.1f);
        Assert.Equal(0, combo.comboCount);
        Assert.All(combo.ComboImgs, i => Assert.False(i.activeSelf));
    }

    // A press fires for two seconds and locks the button until its five-second fill ends.
    [Fact]
    public void CoolDownButtons()
    {
        var attack = Find<AttackButton>();
        Click("AttackButton.ClickButton");
        Assert.True(attack.isRun);
        Player.Wait(2.1f);
        Assert.False(attack.isRun);
        // A press at 2.1 s, after the 2 s run, is refused. The fill is then about 2.1 / 5 = 0.42,
        // inside the 0.3–0.9 range. Three more seconds reach 5.1 s, the fill reads 1, and the next
        // press runs again.
        Click("AttackButton.ClickButton");
        Assert.False(attack.isRun);
        Assert.InRange(attack.circleImg.fillAmount, 0.3f, 0.9f);
        Player.Wait(3);
        Assert.Equal(1, attack.circleImg.fillAmount);
        Click("AttackButton.ClickButton");
        Assert.True(attack.isRun);

        var dash = Find<DashButton>();
        Click("DashButton.ClickButton");
        Player.Wait(2.1f);
        // DashButton follows the same rule: a press just after its run ends is refused while it
        // refills.
        Click("DashButton.ClickButton");
        Assert.False(dash.isRun);
    }

    // Rows with blocks lift the camera; the follow helpers move toward their targets.
    [Fact]
    public void CameraHelpers()
    {
        var checker = Find<CameraChecker>();
        // Each pair is a row count and the expected camera lift. Blocks from the first pass stay,
        // so the second pass has rows 0–9, with rows 0 and 1 holding two blocks each. The blocks
        // carry 3D box colliders, which the physics ray casts can find.
        foreach (var (rows, y) in new[] { (2, 1f), (10, 6f) })
        {
            for (int row = 0; row < rows; row++)
            {
                var block = new GameObject("Block_" + row);
                block.transform.position = new Vector3(-1.5f, row * 0.5f, 5);
                block.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 1);
            }
            // The camera is put back at z = -10 before each check. After the second check its
            // local z reads -20.
            checker.mCamera.transform.position = new Vector3(0, 0, -10);
            checker.CheckCameraPosition();
            // 0.6 s is enough for cameraMovePos to finish moving to the new height.
            Player.Wait(0.6f);
            Assert.Equal(y, checker.cameraMovePos.localPosition.y, 3);
        }
        Assert.Equal(-20f, checker.mCamera.transform.localPosition.z, 3);

        var follow = Find<CameraFollow>();
        // After 1 s the follower is only 0.5–2 units along a 10-unit jump, so it eases toward the
        // target rather than snapping to it.
        follow.target.position = new Vector3(10, 0, 0);
        Player.Wait(1);
        Assert.InRange(follow.transform.position.x, 0.5f, 2f);

        var up = Find<CameraUpMove>();
        up.CharacterMover.position = new Vector3(2, 0, 4);
        // StartFollow reparents Camera_0 under this object and sets the asserted local position.
        // StopFollow hands Camera_0 back to Gameplay_3D.
        up.StartFollow();
        Assert.Equal(up.transform, up.Camera_0.parent);
        Assert.Equal(new Vector3(3, 0, 3), up.transform.localPosition);
        up.StopFollow();
        Assert.Equal(up.Gameplay_3D, up.Camera_0.parent);
    }

    // Effects appear where they are asked for and go back to their pools on time.
    [Fact]
    public void EffectsReturnToTheirPools()
    {
        var effects = Find<EffectManager>();
        var anchor = new GameObject("Anchor").transform;
        effects.ShowEffect_Shield(anchor);
        Assert.Equal(1, anchor.childCount);
        // The arrow hit spawns one instance from the "PoolManager_Game" pool, and that instance is
        // despawned again within 1.1 s.
        effects.PlayArrowHit(anchor);
        Assert.Equal(1, PoolManager.Pools["PoolManager_Game"].CountSpawned);
        Player.Wait(1.1f);
        Assert.Equal(0, PoolManager.Pools["PoolManager_Game"].CountSpawned);

        // A round must be running before Play.gameEffectManager and HoneyPos are used.
        StartRound();
        Play.gameEffectManager.Play_fx_GetHoney(Vector3.zero, Play.HoneyPos.position);
        Play.gameEffectManager.Play_fx_Box_Crash(Vector3.zero);
        // Two timings are checked. At 0.6 s the honey effect is already inactive. By 1.1 s every
        // child of EffectPos, the box crash included, has gone inactive.
        Player.Wait(0.6f);
        Assert.Equal("Play", Play.gameEffectManager.Honey_Anim.playing);
        Assert.DoesNotContain(Play.gameEffectManager.EffectPos.Cast<Transform>(), t => t.name == "fx_Honey(Clone)" && t.gameObject.activeSelf);
        Player.Wait(0.5f);
        Assert.DoesNotContain(Play.gameEffectManager.EffectPos.Cast<Transform>(), t => t.gameObject.activeSelf);

        var fx = Find<CharacterFXPositonController>();
        // Two pooled Effect instances and two plain objects share Position_FxGun. Destroying the
        // controller despawns the pooled ones, so the pool count reads 0. The plain ones are
        // detached to the root but not destroyed. A later Spawn reuses one of the pooled
        // instances.
        var pooled = new[] { PoolManager.Pools["PoolManager"].Spawn("Effect"), PoolManager.Pools["PoolManager"].Spawn("Effect") };
        var others = new[] { new GameObject("Own_1").transform, new GameObject("Own_2").transform };
        foreach (var t in pooled.Concat(others)) t.SetParent(fx.Position_FxGun);
        Object.Destroy(fx.gameObject);
        Assert.Equal(0, PoolManager.Pools["PoolManager"].CountSpawned);
        Assert.All(others, t => Assert.True(t != null && t.parent == null));
        Assert.Contains(PoolManager.Pools["PoolManager"].Spawn("Effect"), pooled);

        var spring = Find<SpringiTween>();
        Player.Wait(0.1f);
        // The position is nudged +0.5, one frame runs, then it is nudged -1. The spring first
        // leaves its rest scale of 0.26, then settles back to it within 1.2 s.
        spring.transform.position += new Vector3(0.5f, 0, 0);
        Engine.Step(Player.Frame);
        spring.transform.position -= new Vector3(1, 0, 0);
        Player.Wait(0.1f);
        Assert.NotEqual(0.26f, spring.transform.localScale.x);
        Player.Wait(1.2f);
        Assert.Equal(0.26f, spring.transform.localScale.x, 3);
        Object.Destroy(spring.gameObject);
        Player.Wait(0.1f);
    }

    // Distance labels, page toggles and the small indicators.
    [Fact]
    public void MarkersAndIndicators()
    {
        var distances = Find<Text_DistanceList>();
        distances.SetDistance();
        // SetDistance spawns 100 markers from "PoolManager_Block", and Reset despawns every one of
        // them.
        Assert.Equal(100, PoolManager.Pools["PoolManager_Block"].CountSpawned);
        Assert.Equal("30", distances.transform.GetChild(2).GetComponent<Text_Distance>().distanceText.Text);
        Assert.Equal(14.5f, distances.transform.GetChild(2).localPosition.y);
        distances.Reset();
        Assert.Equal(0, PoolManager.Pools["PoolManager_Block"].CountSpawned);

        var pages = Find<PageControl>();
        // Active children are counted first because the container can hold active children other
        // than page toggles. Only the change in that count is asserted: +3, then +1.
        int before = pages.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
        pages.SetNumberOfPages(3);
        pages.SetCurrentPage(1);
        var toggles = pages.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<Toggle>()).ToList();
        Assert.Equal(before + 3, toggles.Count);
        Assert.True(toggles[1].isOn);
        pages.SetNumberOfPages(1);
        Assert.Equal(before + 1, pages.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));

        Find<GaugeBar>().SetGauge(0.5f);
        Assert.Equal(0.5f, Find<GaugeBar>().Gauge.fillAmount);
        var target = Find<TargetController>();
        target.EnableTarget();
        Assert.True(target.TargetIcon.activeSelf);
        target.DisableTarget();
        Assert.False(target.TargetIcon.activeSelf);
        Play.inGameLvUp.SetSkillUpButton();
        Assert.True(Play.inGameLvUp.LvUp.activeSelf && !Play.inGameLvUp.Exp.activeSelf);
        // SetSkillUpButton and SetLevelGauge swap which of LvUp and Exp is shown; exactly one is
        // active after each call.
        Play.inGameLvUp.SetLevelGauge();
        Assert.True(!Play.inGameLvUp.LvUp.activeSelf && Play.inGameLvUp.Exp.activeSelf);
    }

    // Map patterns, spawn points, colours and the aim and position helpers.
    [Fact]
    public void MapAndSpawnHelpers()
    {
        Assert.Single(Find<MapPattern>().objs, o => o.activeSelf);
        // The user spawn point always sits at height 1, on one of three lanes at x = -2, 0 or 2.
        var point = Find<SpawnPointManager>().GetUserPoint_WorldPosition();
        Assert.Equal(1, point.y);
        Assert.Contains(point.x, new[] { -2f, 0f, 2f });
        Find<UnitColorSetting>().SetColor();
        Assert.InRange((int)Find<UnitColorSetting>().currentColorType, 0, 3);

        // The wall is a thin slab at x 0.4–0.6, with y 0–2 and z from -5 to 5. A move of (1,0,1)
        // from (0,1,0) would cross it, so its x part is dropped, giving (0,0,1). The move (-1,0,1)
        // heads away from the wall and is returned unchanged.
        var wall = new GameObject("Wall") { tag = "Wall" };
        wall.transform.position = new Vector3(0.5f, 1, 0);
        wall.AddComponent<BoxCollider>().size = new Vector3(0.2f, 2, 10);
        var start = Singleton<GameStartManager>.Instance;
        Assert.Equal(new Vector3(0, 0, 1), start.CheckPositionArea(new Vector3(0, 1, 0), new Vector3(1, 0, 1)));
        Assert.Equal(new Vector3(-1, 0, 1), start.CheckPositionArea(new Vector3(0, 1, 0), new Vector3(-1, 0, 1)));
        var random = start.GetRandomPosition();
        Assert.Equal(1, random.y);
        // The random position stays at height 1 within an |x| + |z| ≤ 6 diamond. The extra 0.01
        // allows for float rounding.
        Assert.InRange(Math.Abs(random.x) + Math.Abs(random.z), 0, 6.01f);
    }

    // Each balance key's table, null when the key is missing.
    [Fact]
    public void BalanceGetters()
    {
        var data = CharacterBalanceDataManager.Instance;
        Assert.Equal("Mob_1", data.GetData_MobSpawn().MobSpawn[0].Mob_Key);
        Assert.Equal(10, data.GetData_MapItem(1).Get_Point);
        Assert.Equal("MapItem_1", data.GetData_MapItemSpawn().MapItemSpawn[0].MapItem_Key);
        Assert.Equal(30, data.GetData_MobBalance(1).HP_Base);
        // Missing keys give null rather than throwing: mob balance key 2, and level 2 of character
        // 10200. Some fields are compared as text ("300", "15", "10") because the tables store
        // them as strings.
        Assert.Null(data.GetData_MobBalance(2));
        Assert.Equal("300", data.GetData_CharacterBase(10100).Character_Base.BuyGold);
        Assert.Equal("15", data.GetData_CharacterStatus(10200, 1).Character_Status[0].ATK_Base);
        Assert.Null(data.GetData_CharacterStatus(10200, 2));
        Assert.Equal("10", data.GetData_Dash().DashSpeed);
        Assert.Equal(1.5f, data.GetStartBuff().SpeedUp);
        Assert.Equal(3, data.GetinGameRewardGold().count.Length);
        Assert.Equal(3, data.GetPlayerCount().AI);
    }

    // The ghost play answer drops the player's own name and shows the loading view.
    [Fact]
    public void GhostPlayAnswerDropsOwnName()
    {
        Singleton<InstantDeviceID>.Instance.SetNickName("Me");
        // The player's own name is set first, so the check proves that every copy of it is
        // removed, not just the first.
        Singleton<GameStartManager>.Instance.Protocol_GetGhostPlay_Complete(DefineType.ResponseCode.Success, "{\"NickNameList\":[\"Me\",\"Me\",\"Ann\",\"Me\"]}");
        Assert.Equal(new[] { "Ann" }, Singleton<GameStartManager>.Instance.ghostData.NickNameList);
        Assert.True(MGSceneManager.Instance.LoadingView.activeSelf);
        var users = Find<Main_StartUser>();
        users.SetNickName("Ann", "Bo", "Cy", "Me");
        Assert.Equal("Me", users.name_4.text);
    }

    // The small state holders.
    [Fact]
    public void StateHolders()
    {
        var demo = Find<DemoPlayManager>();
        // Stop from the starting state is asserted to leave None, so Stop is harmless when nothing
        // is playing.
        demo.Stop();
        Assert.Equal(DemoPlayManager.State.None, demo.currentState);
        demo.Play();
        Assert.Equal(DemoPlayManager.State.Demo, demo.currentState);
        demo.Stop();
        Assert.Equal(DemoPlayManager.State.None, demo.currentState);

        var fsm = Play.gameFSMManager;
        var effect = fsm.Spawn("Effect");
        Assert.True(effect.gameObject.activeSelf);
        // Despawn only deactivates the object, so the same instance stays available.
        fsm.Despawn(effect);
        Assert.False(effect.gameObject.activeSelf);

        // The Animator stub records the last state played, which shows DummyPlayDoves started
        // "Move" on its own.
        Assert.Equal("Move", Find<DummyPlayDoves>().anim.playing);
        Assert.Contains(Engine.Objects, o => o.name == "MainShopPanel3D" && !o.activeSelf);

        var language = Find<LocalizationOnOff>();
        Application.systemLanguage = SystemLanguage.Japanese;
        // Deactivating and reactivating reruns the component's enable logic under each language.
        // It stays visible for Japanese and hides itself for Korean. English is restored
        // afterwards because Application.systemLanguage is static and shared with later tests.
        language.gameObject.SetActive(false);
        language.gameObject.SetActive(true);
        Assert.True(language.gameObject.activeSelf);
        Application.systemLanguage = SystemLanguage.Korean;
        language.gameObject.SetActive(false);
        language.gameObject.SetActive(true);
        Assert.False(language.gameObject.activeSelf);
        Application.systemLanguage = SystemLanguage.English;

        var log = new StringWriter();
        var console = Console.Out;
        // Console output is captured for one frame with IsLog on. The finally block restores the
        // writer and IsLog even if the step throws, since both are process-wide and shared with
        // other tests.
        Console.SetOut(log);
        try
        {
            Singleton<StaticSet>.Instance.IsLog = true;
            GameTimelineManager.Instance.SetState(GameTimelineManager.State.GamePause);
            Engine.Step(Player.Frame);
        }
        finally { Console.SetOut(console); Singleton<StaticSet>.Instance.IsLog = false; }
        Assert.Contains("GameTimelineManager / State / GamePause", log.ToString());
    }
}
