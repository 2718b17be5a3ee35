// The host's part of the game: the scenes Unity would load from the project (Title, GameStart,
// Main), made from code, with one helper standing in for the inspector.
using System;
using System.Linq;
using System.Reflection;
using GameServerStandIn;
using MiniGame;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStub;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the game's scenes in code. Start resets the engine, registers builders for Title,
/// GameStart (suffixed with StaticSet's SceneName) and Main, and loads Title. BuildMain creates the
/// objects the game scripts use and wires the links that matter by hand. Fill and FillAll give
/// every remaining empty serialized reference a blank child, and repeat until no new game component
/// appears. BuildMain then hides what starts hidden and builds the object pools. The grid constants
/// are shared with Player.Board, which maps positions back to cells.
/// </summary>
public static class Scenes
{
    /// <summary>Grid of BlockPositionSetter: six columns 1.096 apart, the new line at TopY.</summary>
    public const float Cell = 1.096f, Column0X = -2.74f, TopY = 3.5f;

    /// <summary>
    /// Kept from Start because BuildMain runs later, when Main loads, and needs the server's
    /// address.
    /// </summary>
    static GameServer server;

    /// <summary>Starts a fresh engine on dataPath with the game's scenes and loads the Title.</summary>
    public static void Start(string dataPath, GameServer gameServer)
    {
        server = gameServer;
        // Resolves a relative data path once, against the current directory.
        Engine.Reset(System.IO.Path.GetFullPath(dataPath));
        Engine.RegisterScene("Title", () => new GameObject("Title").AddComponent<Title>());
        // The scene name is read from StaticSet once, at registration.
        Engine.RegisterScene("GameStart" + Singleton<StaticSet>.Instance.SceneName, BuildGameStart);
        Engine.RegisterScene("Main", BuildMain);
        // Loaded only after all three builders are registered.
        SceneManager.LoadScene("Title");
    }

    static void BuildGameStart()
    {
        var go = new GameObject("GameStart");
        var gameStart = go.AddComponent<GameStart>();
        gameStart.unityAdsManager = go.AddComponent<UnityAdsManager>();
        gameStart.ca106AndroidManager = go.AddComponent<CA106AndroidManager>();
    }

    // ---- the inspector ----

    static readonly System.Collections.Generic.HashSet<(Type, string)> skipped = new();

    /// <summary>Gives each still-empty public or [SerializeField] reference field of c a new blank
    /// child of the field's type, named after the field, and each null string field "". Fields
    /// skipped once stay empty.</summary>
    public static void Fill(Component c, params string[] skip)
    {
        // Skips are stored per component type and field name in a static set. For example,
        // Fill(back, "popUp_CrossPromotion_Normal") also keeps that field empty in every later
        // FillAll, even across Start calls.
        foreach (var name in skip) skipped.Add((c.GetType(), name));
        // Walks from the concrete type up to, but not including, MonoBehaviour. DeclaredOnly reads
        // each level's fields once, including private serialized fields of base classes.
        for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Readonly fields are left alone, as are fields that are neither public nor marked
                // SerializeField.
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || skipped.Contains((c.GetType(), f.Name))) continue;
                var current = f.GetValue(c);
                // Leaves any existing object and any string that is already set.
                if (current is Object o && o != null || current is string) continue;
                var ft = f.FieldType;
                object value = null;
                // GameObject and Transform fields get a new active child named after the field.
                // Concrete component fields get that child with the component added through Add.
                // Sprites and textures are created by name, and all other field types stay as they
                // are.
                if (ft == typeof(GameObject)) value = Child(c.transform, f.Name);
                else if (ft == typeof(Transform)) value = Child(c.transform, f.Name).transform;
                else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract) value = Add(Child(c.transform, f.Name), ft);
                else if (ft == typeof(Sprite)) value = new Sprite { name = f.Name };
                else if (ft == typeof(Texture)) value = new Texture2D(1, 1) { name = f.Name };
                else if (ft == typeof(string)) value = "";
                // A null value means no rule matched this field type.
                if (value != null) f.SetValue(c, value);
            }
    }

    /// <summary>Fills every game component under root, again and again while new ones appear.</summary>
    public static void FillAll(GameObject root)
    {
        // done keeps a component from being filled twice. Components that Fill creates on new
        // children are found on the next pass, and the loop ends on the first pass that finds
        // none.
        var done = new System.Collections.Generic.HashSet<Component>();
        while (true)
        {
            // Only components from the game's own assembly, the one holding Main, are filled;
            // engine and UI components are not.
            var todo = Under(root).SelectMany(g => g.GetComponents<Component>()).Where(c => IsGame(c) && !done.Contains(c)).ToList();
            if (todo.Count == 0) return;
            foreach (var c in todo) { done.Add(c); Fill(c); }
        }
    }

    static bool IsGame(Component c) => c.GetType().Assembly == typeof(Main).Assembly;
    /// <summary>
    /// Pre-order walk of g and all its descendants, whether active or not.
    /// </summary>
    static System.Collections.Generic.IEnumerable<GameObject> Under(GameObject g) =>
        new[] { g }.Concat(Enumerable.Range(0, g.transform.childCount).SelectMany(i => Under(g.transform.GetChild(i).gameObject)));

    /// <summary>Adds t, with the Text or InputField that it reads from its own object.</summary>
    static Component Add(GameObject g, Type t)
    {
        // The Text or InputField is added before t, so it is already on the object when t arrives.
        if (t == typeof(Text_Gold) || t == typeof(Text_Diamond)) g.AddComponent<Text>();
        if (t == typeof(InputField_SetNickName)) g.AddComponent<InputField>();
        return g.AddComponent(t);
    }

    /// <summary>
    /// SetParent with false keeps the local transform. A null parent leaves the object at the root.
    /// </summary>
    public static GameObject Child(Transform parent, string name, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Goes through Add, so the Text and InputField rules also apply to objects made here.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        return (T)Add(g, typeof(T));
    }

    /// <summary>
    /// Children named name_0 to name_{count-1}.
    /// </summary>
    static GameObject[] Children(Transform parent, string name, int count) =>
        Enumerable.Range(0, count).Select(i => Child(parent, name + "_" + i)).ToArray();

    static void Hide(params Component[] cs) { foreach (var c in cs) c.gameObject.SetActive(false); }

    static void Localize(Text text, string key) => text.gameObject.AddComponent<LocalizationItem>().key = key;

    /// <summary>
    /// The offset pushes the collider half its thickness outward, so the inner face sits at the
    /// given position. Left at -side with width 1 and offset -0.5 spans from -side-1 to -side.
    /// </summary>
    static void Wall(Transform parent, string name, Vector3 at, Vector2 size, Vector2 offset)
    {
        var g = Child(parent, name);
        g.tag = "Wall";
        g.transform.position = at;
        var box = g.AddComponent<BoxCollider2D>();
        box.size = size;
        box.offset = offset;
    }

    // ---- Main ----

    static void BuildMain()
    {
        var main = Make<Main>("Main");
        var gamePlay = Make<GamePlay>("GamePlay");
        var gamePlayUI = new GameObject("GamePlay_UI");

        // The play area: walls, the grid anchor, the balls' start and the game-over line.
        var setter = gamePlay.blockPositionSetter = Make<BlockPositionSetter>("BlockPositionSetter", gamePlay.transform);
        // 2.74 + 0.548 = 3.288, the outer edge of column 0's cell. Walls at ±3.288 leave room for
        // exactly six cells, since 6 × 1.096 = 6.576.
        float side = -Column0X + Cell / 2;
        Wall(setter.transform, "Left", new Vector3(-side, 0, 0), new Vector2(1, 30), new Vector2(-0.5f, 0));
        Wall(setter.transform, "Right", new Vector3(side, 0, 0), new Vector2(1, 30), new Vector2(0.5f, 0));
        // Placed at TopY + 1.1 = 4.6 with offset 0.5, so the top wall spans 4.6 to 5.6.
        Wall(setter.transform, "Top", new Vector3(0, TopY + 1.1f, 0), new Vector2(20, 1), new Vector2(0, 0.5f));
        setter.Left = setter.transform.Find("Left");
        setter.Right = setter.transform.Find("Right");
        setter.Top = setter.transform.Find("Top");
        setter.TopAnchor = Child(setter.transform, "TopAnchor").transform;
        // The anchor sits at TopY + 1 = 4.5, just under the top wall.
        setter.TopAnchor.position = new Vector3(0, TopY + 1, 0);
        // Under the play UI, so each round switches the line on again and OnEnable clears IsOver.
        var line = gamePlay.gameOverLine = Make<GameOverLine>("GameOverLine", gamePlayUI.transform);
        line.transform.position = new Vector3(0, -4.2f, 0);
        var trigger = line.gameObject.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        // The trigger is as wide as the space between the walls and 0.1 high, at y -4.2.
        trigger.size = new Vector2(2 * side, 0.1f);
        setter.GameOverLine = line.transform;

        var manager = gamePlay.gamePlayManager = Make<GamePlayManager>("GamePlayManager", gamePlay.transform);
        manager.shootPower = 12f;
        manager.shootingDelayTime = 0.1f;
        // Fill must come first, because it creates the BallStartPos, BallShootPos, BallMovingPos
        // and BearPos transforms that are positioned next.
        Fill(manager);
        // All three ball transforms start at (0, -5), the same point as the arrow.
        manager.BallStartPos.position = manager.BallShootPos.position = manager.BallMovingPos.position = new Vector3(0, -5, 0);
        manager.BearPos.position = new Vector3(0, -5.5f, 0);

        var arrow = gamePlay.ballArrowView = Make<BallArrowView>("BallArrowView", gamePlay.transform);
        arrow.transform.position = new Vector3(0, -5, 0);
        arrow.guideBallCount = 8;
        arrow.lineDistanceMin = 0.3f;
        arrow.lineDistanceMax = 0.6f;
        arrow.sensitivityUpDown = 0.2f;
        arrow.minDirY = 0.1f;
        arrow.defaultY = 0.5f;

        gamePlay.button_SpeedUp = Make<Button_SpeedUp>("Button_SpeedUp", gamePlayUI.transform);
        gamePlay.gamePauseUI = Make<GamePauseUI>("GamePauseUI", gamePlayUI.transform);
        // The pause button and GamePlay share one GamePauseUI.
        Make<Button_GamePause>("Button_GamePause", gamePlayUI.transform).gamePauseUI = gamePlay.gamePauseUI;
        Make<ButtonPause>("ButtonPause", gamePlayUI.transform);
        // Runs after the links set by hand, so only fields still empty get blanks. This also
        // creates HoneyPos, touchManager and gameClearManager, which are used below.
        Fill(gamePlay);
        gamePlay.HoneyPos.position = new Vector3(2, 5.5f, 0);
        Make<TouchDrag>("TouchDrag", gamePlay.touchManager.transform).ballArrowView = arrow;

        Fill(main);
        // main_Rank_Panel exists only after Fill(main), so this link must follow it.
        main.button_Rank.main_Rank_Panel = main.main_Rank_Panel;

        var start = Make<GameStartManager>("GameStartManager");
        start.main = main.gameObject;
        start.main_Panel = main.Main_Panel.gameObject;
        start.gamePlay_UI = gamePlayUI;
        Fill(start);
        // GamePanCube is created by Fill(start) on the line above.
        start.GamePanCube.size = new Vector3(6, 1, 6);

        // gameClearManager was created by Fill(gamePlay) and now points at the menu and result
        // objects.
        gamePlay.gameClearManager.main = main.gameObject;
        gamePlay.gameClearManager.main_Panel = main.Main_Panel.gameObject;
        gamePlay.gameClearManager.result_Panel = main.result_Panel;

        var back = Make<BackButtonManager>("BackButtonManager");
        back.main = main.gameObject;
        back.gamePlay_UI = gamePlayUI;
        back.main_Rank_Panel = main.main_Rank_Panel.gameObject;
        back.main_Settings_Panel = main.main_Settings_Panel.gameObject;
        // popUp_CrossPromotion_Normal stays empty here and in the later FillAll.
        Fill(back, nameof(back.popUp_CrossPromotion_Normal));

        var network = Make<NetworkManager>("NetworkManager");
        network.ServerURL = server.Address;
        // The network error panel is a child of the manager and is hidden further down.
        network.NetworkLost = Make<Main_NetworkError_Panel>("Main_NetworkError_Panel", network.transform).gameObject;

        var versions = Make<GameVersionChecker>("GameVersionChecker");
        Fill(versions);
        // These panel objects are created by Fill(versions) and get their panel scripts
        // afterwards.
        versions.Main_NewUpdateAvailable_Panel.AddComponent<Main_NewUpdateAvailable_Panel>();
        versions.Main_NewUpdate_Panel.AddComponent<Main_NewUpdate_Panel>();

        var promotion = Make<CrosspromotionManager>("CrosspromotionManager");
        Fill(promotion);
        var login = Make<Button_GoogleLogin>("Button_GoogleLogin", main.Main_Panel.transform);
        Make<Button_CrossPromotion>("Button_CrossPromotion", main.Main_Panel.transform);
        Make<InputField_SetNickName>("InputField_NickName", main.Main_Panel.transform);
        // Each of these menu buttons goes on its own child of Main_Panel, named after its type.
        foreach (var t in new[] { typeof(Button_Help), typeof(Button_Rate), typeof(Button_Share), typeof(Button_FreeGold), typeof(Button_Start_Offline) })
            Add(Child(main.Main_Panel.transform, t.Name), t);
        // These managers go on root objects named after their type.
        foreach (var t in new[] { typeof(GameScoreManager), typeof(IRVManager), typeof(AdsMediation), typeof(AdmobManager), typeof(FirebaseGoogleLoginManager) })
            Add(new GameObject(t.Name), t);

        // Inspector lists the scripts index into.
        main.result_Comment_1_Panel.radioImgs = Children(main.result_Comment_1_Panel.transform, "Radio", 5);
        // Five sprites, Ball_0 to Ball_4.
        main.main_Shop_Panel.shopImages = Enumerable.Range(0, 5).Select(i => new Sprite { name = "Ball_" + i }).ToArray();
        // The assignment expressions set AppName and CreateBy and list them in Texts in that
        // order.
        main.screenShot.Texts = new[] { main.screenShot.AppName = Make<EasyFontTextMesh>("AppName", main.screenShot.transform), main.screenShot.CreateBy = Make<EasyFontTextMesh>("CreateBy", main.screenShot.transform) };
        var rankCell = main.main_Rank_Panel.cellViewPrefab = Make<RankItem>("RankItem", main.main_Rank_Panel.transform);
        // The rank cell is a template under the rank panel and starts switched off.
        rankCell.gameObject.SetActive(false);
        // Filling the character panel first creates ScrollContent, which the three items are
        // placed under.
        Fill(main.main_Character_Panel);
        foreach (var id in new[] { 10000, 10100, 10200 })
            Make<CharacterItem>("CharacterItem_" + id, main.main_Character_Panel.ScrollContent);
        Make<Item_Dove>("Item_Dove_101", main.main_Shop_Panel.transform);
        Make<Item_Tree>("Item_Tree_102", main.main_Shop_Panel.transform);
        Make<Item_Symbol>("Item_Symbol_1", main.main_Shop_Panel.transform);
        var photo = Make<SharePhoto>("SharePhoto", main.share_PanelPopUp.transform);
        // Built before FillAll, so the legacy components are filled in the same sweep.
        BuildLegacy();

        // The roots are copied to a list because filling creates new objects while the loop runs.
        foreach (var root in Engine.Objects.Where(o => o.transform.parent == null).ToList()) FillAll(root);
        // The menu's best label is under the menu panel, the tutorial screens under the play UI.
        main.text_Best.transform.SetParent(main.Main_Panel.transform, false);
        foreach (var tutorial in new[] { gamePlay.tutorialManager.GameTutorial_in_1, gamePlay.tutorialManager.GameTutorial_in_2 })
            tutorial.transform.SetParent(gamePlayUI.transform, false);

        Localize(main.text_Best.bestText, "Best");
        Localize(main.result_Panel.text_Best, "Best");
        Localize(main.main_FreeGold.Button_Free_Text_Gold, "Gold");
        Localize(main.main_FreeGold.Button_Video_Text_Gold, "Gold");
        main.main_Character_Panel.Text_Comment.gameObject.AddComponent<LocalizationItem>();
        // Label_Top_2 is a component with a key field, so its key is set directly instead of
        // through Localize.
        main.screenShot.Label_Top_2.key = "Score";

        // What the scene shows at first.
        Hide(main.result_Panel, main.main_Rank_Panel, main.main_Settings_Panel, main.game_Pause, main.main_Shop_Panel,
            main.result_Comment_1_Panel, main.result_Comment_2_Panel, main.share_PanelPopUp, main.screenShot, main.main_RewardGold,
            main.main_FreeGold, main.main_Help_Panel, main.main_Character_Panel, main.result_SetNickName_Panel, back.main_Exit_Panel,
            network.NetworkLost.transform, promotion.PopUp_CrossPromotion_Normal, promotion.PopUp_CrossPromotion_Rewarded.transform, gamePlay.gamePauseUI, gamePlay.tutorialManager.GameTutorial_in_1.transform,
            gamePlay.tutorialManager.GameTutorial_in_2.transform, arrow.BallArrow.transform, arrow.StartPoint.transform, gamePlay.button_SpeedUp.Button.transform,
            login.LoginOn.transform, main.Main_Tutorial_Panel.transform, photo);
        // The play UI, with the game-over line and tutorials under it, stays off until a round
        // starts.
        gamePlayUI.SetActive(false);

        // The pools are built last, from templates filled on their own.
        BuildPools(main);
    }

    /// <summary>One object for each component left from the earlier game, under "Legacy".</summary>
    static void BuildLegacy()
    {
        // Player.Show never lists the direct children of this object.
        var legacy = new GameObject("Legacy").transform;
        foreach (var t in new[] { typeof(ComboManager), typeof(AttackButton), typeof(DashButton), typeof(CameraChecker), typeof(CameraFollow),
                     typeof(CameraUpMove), typeof(EffectManager), typeof(CharacterFXPositonController), typeof(SpringiTween),
                     typeof(Text_DistanceList), typeof(PageControl), typeof(GaugeBar), typeof(TargetController), typeof(PlayerStatus),
                     typeof(MapPattern), typeof(SpawnPointManager), typeof(UnitColorSetting), typeof(CharacterBalanceDataManager),
                     typeof(Main_StartUser), typeof(DemoPlayManager), typeof(LocalizationOnOff), typeof(DummyPlayDoves), typeof(MainShopPanel3D),
                     typeof(GameTimelineManager) })
            Add(Child(legacy, t.Name), t);
        var combo = legacy.Find("ComboManager").GetComponent<ComboManager>();
        // Seven combo children and three pattern children.
        combo.ComboImgs = Children(combo.transform, "Combo", 7);
        var pattern = legacy.Find("MapPattern").GetComponent<MapPattern>();
        pattern.objs = Children(pattern.transform, "Pattern", 3);
        var spawn = legacy.Find("SpawnPointManager").GetComponent<SpawnPointManager>();
        spawn.LoadedMap = Make<Map_X>("LoadedMap", spawn.transform);
        // Fill creates the four point lists, and each then gets three points at x -2, 0, 2 and z
        // 0, 1, 2.
        Fill(spawn.LoadedMap);
        foreach (var list in new[] { spawn.LoadedMap.ListUser, spawn.LoadedMap.ListMob, spawn.LoadedMap.ListItemPoint, spawn.LoadedMap.ListItemHeal })
            for (int i = 0; i < 3; i++) Child(list, "Point_" + i).transform.position = new Vector3(i * 2 - 2, 0, i);
    }

    static void BuildPools(Main main)
    {
        // The templates sit under an inactive root object.
        var prefabs = Child(null, "Prefabs", false).transform;
        var play = PoolManager.Pools.Create("GamePlayPoolManager");
        var ball = Make<Ball>("PlayBall", prefabs);
        Fill(ball);
        play.Add(ball.gameObject);
        play.Add(Child(prefabs, "GuideBall"));
        foreach (var (name, type) in new[] { ("Box_Block", Box.Type.Block), ("Box_Gold", Box.Type.Gold), ("Box_Honey", Box.Type.Honey), ("Box_AddBall", Box.Type.AddBall) })
        {
            var box = Make<Box>(name, prefabs);
            box.tag = "Box";
            box.CurrentType = type;
            // With the scale of 1.46, a collider of Cell / 1.46 ≈ 0.751 local units is exactly one
            // cell, 1.096, in world size.
            box.transform.localScale = new Vector3(1.46f, 1.46f, 1);
            box.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(Cell / 1.46f, Cell / 1.46f);
            Fill(box);
            box.Spinner.gameObject.AddComponent<SpriteRenderer>();
            // Ten spinner sprites, Spinner_0 to Spinner_9.
            box.SpinnerImgs = Enumerable.Range(0, 10).Select(i => new Sprite { name = "Spinner_" + i }).ToArray();
            play.Add(box.gameObject);
        }
        play.Add(Child(prefabs, "fx_Box_Crash"));
        play.Add(Child(prefabs, "fx_Honey"));

        var shopItem = Make<ShopItem>("ShopItem", prefabs);
        Fill(shopItem);
        PoolManager.Pools.Create("MainPoolManager").Add(shopItem.gameObject);
        PoolManager.Pools.Create("PoolManager").Add(Child(prefabs, "Effect"));
        PoolManager.Pools.Create("PoolManager_Game").Add(Child(prefabs, "ArrowHit"));
        var distance = Make<Text_Distance>("Text_Distance", prefabs);
        Fill(distance);
        PoolManager.Pools.Create("PoolManager_Block").Add(distance.gameObject);
        // Each template is also switched off itself, not only through its inactive parent.
        foreach (Transform prefab in prefabs) prefab.gameObject.SetActive(false);
    }
}
