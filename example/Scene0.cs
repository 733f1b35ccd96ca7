/*
 * Builds scene 0 by creating GameObjects, adding components and assigning their public fields
 * directly. Program registers Build as scene 0. Build makes the inactive prefab holder first, then
 * the managers and camera, the menu through BuildMenu, and the game through BuildGame, which calls
 * BuildArena, which in turn calls BuildLine and AddZone. After that it adds the order manager, the
 * game info and the effects. The static prefabs field is the one piece of shared state: Effect,
 * BuildGame, BuildArena and BuildLine parent prefabs under it, so Build has to set it before any
 * of them runs.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 0, built in code from the game's classes and wired as the editor would; art is blank: sprites and
/// clips are named placeholders. Prefabs sit under an inactive holder so that they never run.
/// The arena, in world units: the line runs along y 5 from x -10 to 10; players spawn at (-4, 0) and (4, 0).
/// </summary>
public static class Scene0
{
    /// <summary>
    /// Reassigned on every Build, so each load of the scene gets its own holder; if a helper ran
    /// before it is set, its prefabs would land at the scene root.
    /// </summary>
    static Transform prefabs;

    /// <summary>
    /// x and y are local to the parent: "line start" at -10 under a geoItem at y 5 lands at (-10,
    /// 5). An object made with active false gets its components afterwards while already inactive,
    /// so in Unity their Awake waits until it is switched on.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Depth is always 1 and every object sits at z 0, so whether boxes overlap is decided by x and
    /// y alone.
    /// </summary>
    static BoxCollider Box(GameObject go, float width, float height)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 1);
        return box;
    }

    /// <summary>
    /// Program's Screen prints each active Text under its object's name, so the names given here
    /// are what the text output shows.
    /// </summary>
    static Text Label(string name, Transform parent, string text)
    {
        Text label = Go(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// When text is given, a label with the same name is nested under the image, so an image with
    /// no text of its own still shows on the printed screen while it is active.
    /// </summary>
    static Image Picture(string name, Transform parent, string text = null)
    {
        Image image = Go(name, parent).AddComponent<Image>();
        if (text != null) Label(name, image.transform, text);
        return image;
    }

    /// <summary>
    /// The length in samples is seconds × 44100 at 44100 Hz, so the clip comes back that many
    /// seconds long: the default 1 gives 44100 samples, and 60 gives 2646000.
    /// </summary>
    static AudioClip Clip(string name, float seconds = 1)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    /// <summary>
    /// Calls make with 0 to count-1 in order, so index i names and places the i-th object; a count
    /// of 0 gives an empty list.
    /// </summary>
    static List<T> Many<T>(int count, System.Func<int, T> make)
    {
        var list = new List<T>();
        for (int i = 0; i < count; i++) list.Add(make(i));
        return list;
    }

    public static void Build()
    {
        prefabs = Go("Prefabs", null, 0, 0, "Untagged", false).transform;

        GameObject manager = Go("GameManager");
        manager.AddComponent<GameManager>().isSoundOn = true;
        manager.AddComponent<SoundManager>();
        SoundBank bank = manager.AddComponent<SoundBank>();
        // Every public AudioClip field gets a clip named after it, 60 s long if the name starts
        // with music or ambient and 1 s otherwise (musicA gets 60 s, earthQuake gets 1 s). The
        // voice lists are not AudioClip fields, so they are filled on the next two lines.
        foreach (var field in typeof(SoundBank).GetFields())
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(bank, Clip(field.Name, field.Name.StartsWith("music") || field.Name.StartsWith("ambient") ? 60 : 1));
        bank.voices = Many(4, i => Clip("voice" + i));
        bank.voicesStun = Many(4, i => Clip("voiceStun" + i));

        // The MainCamera tag is what Camera.main looks for.
        GameObject camera = Go("Main Camera", null, 0, 0, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<Screenshot>();
        camera.AddComponent<HiResScreenShots>();
        camera.AddComponent<ReloadSceneOnKeyDown>();

        GameObject update = Go("UpdateManager");
        update.AddComponent<UpdateManager>();
        update.AddComponent<FPSCounter>();

        BuildMenu();
        BuildGame();

        OrderManager orders = Go("OrderManager").AddComponent<OrderManager>();
        orders.baseOrder = Go("order", prefabs).AddComponent<Order>();
        orders.baseOrder.itemOrder.types = new List<Item.ItemType> { Item.ItemType.FINAL_ART, Item.ItemType.BUGS, Item.ItemType.DESIGN, Item.ItemType.MUSIC };
        orders.baseOrder.itemOrder.completed = new List<bool> { true, true, true, true };

        GameInfo info = Go("GameInfo").AddComponent<GameInfo>();
        foreach (string title in new[] { "Space Plumber", "Tiny Tanks", "Moon Farm", "Robot Chef", "Pixel Quest", "Ghost Golf" })
            info.gameIcons.Add(new Sprite { name = title });
        // Two sprites per character: i / 2 picks the character and an even i gives p1, so i = 5 is
        // "character2 p2".
        info.characterIcons = Many(8, i => new Sprite { name = "character" + i / 2 + (i % 2 == 0 ? " p1" : " p2") });

        FXManager fx = Go("FXManager").AddComponent<FXManager>();
        // One prefab per FX_TYPE value, each carrying its own type in FXSettings.
        fx.effectList = new[] { Effect("fx completed", FX_TYPE.ITEM_COMPLETED), Effect("fx smoke", FX_TYPE.SMOKE) };
    }

    static GameObject Effect(string name, FX_TYPE type)
    {
        GameObject effect = Go(name, prefabs);
        effect.AddComponent<FXSettings>().type = type;
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<Renderer>();
        effect.AddComponent<SortingLayerRender>().SortingLayer = "Effects";
        return effect;
    }

    static void BuildMenu()
    {
        MenuDirector director = Go("MenuDirector").AddComponent<MenuDirector>();
        Transform root = director.transform;

        director.panelMenu = Go("PanelMenu", root).AddComponent<PanelMenu>();
        Transform menu = director.panelMenu.transform;
        Label("menu", menu, "claim a character with Action1 to Action4; Action5 quits");
        // Six points on y -3 at x -5 + 2i: -5, -3, -1, 1, 3, 5.
        director.panelMenu.listPositions = Many(6, i => Go("position" + i, menu, -5 + 2 * i, -3).transform);
        director.panelMenu.listButtons = Many(4, i => Label("character " + (i + 1), menu, "free (Action" + (i + 1) + ")").gameObject);
        director.panelMenu.listPlayers = Many(4, i => Go("figure" + i, menu).AddComponent<Animator>());
        director.panelMenu.rangeDelay = new Vector2(1, 3);
        director.panelMenu.rangeTimeMove = new Vector2(1, 2);

        // Made inactive, so its labels stay off the printed screen until something activates the
        // panel.
        director.panelGameover = Go("PanelGameover", root, 0, 0, "Untagged", false).AddComponent<PanelGameover>();
        Transform gameover = director.panelGameover.transform;
        director.panelGameover.points = Label("final points", gameover, "");
        director.panelGameover.bestPoints = Label("best points", gameover, "");
        Label("gameover", gameover, "Action1 plays again, Action2 quits");
        director.panelGameover.players1 = Many(4, i => Go("player1 figure" + i, gameover));
        director.panelGameover.players2 = Many(4, i => Go("player2 figure" + i, gameover));

        director.panelFade = Go("PanelFade", root).AddComponent<PanelFade>();
        director.panelFade.panel = director.panelFade.gameObject.AddComponent<Image>();
    }

    static void BuildGame()
    {
        GameDirector director = Go("GameDirector").AddComponent<GameDirector>();
        director.difficulty = GameDirector.Difficulty.PhaseEasy;
        director.maxGameTime = 120;
        director.listTimeDifficulty = new List<int> { 40, 80 };
        director.scores = new List<int> { 100, 200, 300 };
        director.listSpinesPrefabs = Many(4, i =>
        {
            SpinePlayer spine = Go("spine" + i, prefabs).AddComponent<SpinePlayer>();
            spine.geoItem = Go("geoItem", spine.transform, 0, 1).transform;
            spine.animator = spine.gameObject.AddComponent<Animator>();
            return spine;
        });

        PanelGame panel = Go("PanelGame", director.transform).AddComponent<PanelGame>();
        director.panelGame = panel;
        // Hidden right after it is made, so "10 seconds left!" prints only once the alert is
        // shown.
        panel.endTurnAlert = Picture("alert", panel.transform, "10 seconds left!");
        panel.endTurnAlert.gameObject.SetActive(false);
        panel.player1Icon = Picture("player1 icon", panel.transform);
        panel.player2Icon = Picture("player2 icon", panel.transform);
        panel.pointsPanel = Go("points panel", panel.transform);
        panel.points = Label("points", panel.pointsPanel.transform, "0");
        // Starts at 02:00, the same 120 s set as maxGameTime above.
        panel.time = Label("time", panel.transform, "02:00");
        // Each pass adds one entry to games, gameIcons, gameNames, orderTimeFills and itemIcons,
        // so index i means the same order slot in all five lists. Slots sit at local x -300 +
        // 200i: -300, -100, 100, 300.
        for (int i = 0; i < 4; i++)
        {
            GameObject game = Go("order" + (i + 1), panel.transform, -300 + 200 * i, 0);
            panel.games.Add(game);
            panel.gameIcons.Add(Picture("order" + (i + 1) + " icon", game.transform));
            panel.gameNames.Add(Label("order" + (i + 1) + " game", game.transform, ""));
            panel.orderTimeFills.Add(Picture("order" + (i + 1) + " time", game.transform));
            // For i = 0 this gives names such as "order1 needs art".
            string prefix = "order" + (i + 1) + " needs ";
            panel.itemIcons.Add(new PanelGame.ItemIcon
            {
                artIcon = Picture(prefix + "art", game.transform, "FINAL_ART"),
                programmingIcon = Picture(prefix + "programming", game.transform, "BUGS"),
                designIcon = Picture(prefix + "design", game.transform, "DESIGN"),
                musicIcon = Picture(prefix + "music", game.transform, "MUSIC"),
            });
            // Reads back entry i, the one just added, and hides all four of its need icons.
            foreach (Image icon in new[] { panel.itemIcons[i].artIcon, panel.itemIcons[i].programmingIcon, panel.itemIcons[i].designIcon, panel.itemIcons[i].musicIcon })
                icon.gameObject.SetActive(false);
        }

        director.gameScene = BuildArena(director.transform);
    }

    static GameScene BuildArena(Transform parent)
    {
        GameScene scene = Go("GameScene", parent).AddComponent<GameScene>();
        Transform root = scene.transform;

        // Two player prefabs tagged Player, each with a 1×1 box, a button child 1.5 units up and a
        // ray point 3 units up.
        scene.listPlayerPrefabs = Many(2, i =>
        {
            GameObject go = Go("player" + (i + 1), prefabs, 0, 0, "Player");
            Box(go, 1, 1);
            PlayerManager player = go.AddComponent<PlayerManager>();
            player.body = go.AddComponent<Rigidbody>();
            player.playerAnimator = go.AddComponent<PlayerAnimator>();
            player.buttonAction = Go("button", go.transform, 0, 1.5f);
            player.geoRayItemLine = Go("geoRayItemLine", go.transform, 0, 3).transform;
            player.speedMove = 0.1f;
            return player;
        });
        scene.listSpawnPoints = new List<Transform> { Go("spawn1", root, -4, 0).transform, Go("spawn2", root, 4, 0).transform };
        scene.geoItems = Go("items", root).transform;
        scene.itemLineManager = BuildLine(root);

        scene.zoneLeft = Go("zoneLeft", root);
        scene.zoneRight = Go("zoneRight", root);
        // Left zones at x -8 and right zones at x 8, in rows at y 2, -1 and -4. Each zone is 2×2,
        // so rows 3 apart leave a one-unit gap between boxes.
        AddZone(scene.zoneLeft.transform, -8, 2, Item.ItemType.CONCEPTS, Zone.ItemMode.HOLD);
        AddZone(scene.zoneLeft.transform, -8, -1, Item.ItemType.PROGRAMMING, Zone.ItemMode.WAIT);
        AddZone(scene.zoneLeft.transform, -8, -4, Item.ItemType.DESIGN, Zone.ItemMode.HOLD);
        AddZone(scene.zoneRight.transform, 8, 2, Item.ItemType.FINAL_ART, Zone.ItemMode.WAIT);
        AddZone(scene.zoneRight.transform, 8, -1, Item.ItemType.BUGS, Zone.ItemMode.HOLD);
        AddZone(scene.zoneRight.transform, 8, -4, Item.ItemType.MUSIC, Zone.ItemMode.WAIT);
        // Order zones at x -6 + 4i: -6, -2, 2, 6, along y -7.5.
        scene.orderZones = Many(4, i =>
        {
            GameObject go = Go("order zone" + (i + 1), root, -6 + 4 * i, -7.5f, "OrderZone");
            Box(go, 2, 1.5f);
            return go.AddComponent<OrderZone>();
        });

        // Borders 1 wide and 20 tall at x ±12, spanning y -10 to 10 with their inner faces at
        // ±11.5.
        scene.limitLeft = Go("limitLeft", root, -12, 0, "Border");
        Box(scene.limitLeft, 1, 20);
        scene.limitRight = Go("limitRight", root, 12, 0, "Border");
        Box(scene.limitRight, 1, 20);
        scene.limitMid = Go("limitMid", root);
        scene.imageLeft = Go("imageLeft", root);
        scene.imageRight = Go("imageRight", root);
        // Start inactive; ItemLineManager.CutArrow swaps them in for imageLeft and imageRight.
        scene.imageLeftCut = Go("imageLeftCut", root, 0, 0, "Untagged", false);
        scene.imageRightCut = Go("imageRightCut", root, 0, 0, "Untagged", false);
        scene.fieldLeft = Go("fieldLeft", root, -6, 0);
        scene.fieldRight = Go("fieldRight", root, 6, 0);
        scene.zoneOut = Go("zoneOut", root);
        scene.spineAttraction = Go("spineAttraction", root);
        scene.spineMaelstorm = Go("spineMaelstorm", root, 0, 0, "Untagged", false);
        scene.firstPlane1 = Go("firstPlane1", root);
        scene.firstPlane2 = Go("firstPlane2", root, 0, 0, "Untagged", false);
        return scene;
    }

    static ItemLineManager BuildLine(Transform parent)
    {
        ItemLineManager line = Go("item line", parent).AddComponent<ItemLineManager>();
        // Items move in this object's local x. The line box spans x -11 to 11, and the end zone
        // spans 10.5 to 11.5. At the default speed of 2, an item 1.2 wide that starts at -10 meets
        // the end zone once its centre passes 9.9, about 10 s later.
        line.geoItem = Go("geoItem", line.transform, 0, 5).transform;
        line.spawnPoint = Go("line start", line.geoItem, -10, 0).transform;
        Box(Go("line", line.transform, 0, 5, "ItemLine"), 22, 3);
        Box(Go("line end", line.transform, 11, 5, "DeadLineZone"), 1, 3);
        // Inactive, 0.4 wide at the middle of the line and tagged like the end, so once switched
        // on, an item there meets a DeadLineZone halfway along.
        line.deadZoneHard = Go("line cut", line.transform, 0, 5, "DeadLineZone", false);
        Box(line.deadZoneHard, 0.4f, 3);
        // Matched by index, and kept that way in listItemPrefabs and listSkins, because
        // GenerateItem uses one random index for both lists.
        string[] skins = { "concepts", "programming", "design", "music" };
        Item.ItemType[] types = { Item.ItemType.CONCEPTS, Item.ItemType.PROGRAMMING, Item.ItemType.DESIGN, Item.ItemType.MUSIC };
        for (int i = 0; i < 4; i++)
        {
            GameObject go = Go("item " + skins[i], prefabs, 0, 0, "Item");
            // Only the items are put on layer 8 here; every other object keeps layer 0, so a
            // raycast whose mask has bit 8 set (256) can hit only items among these objects.
            go.layer = 8;
            Item item = go.AddComponent<Item>();
            item.itemType = types[i];
            item.progressLength = 1;
            item.boxCollider = Box(go, 1.2f, 1.2f);
            item.spine = go.AddComponent<SkeletonMecanim>();
            item.itemAnimator = go.AddComponent<ItemAnimator>();
            item.itemAnimator.animator = go.AddComponent<Animator>();
            item.progressBar = Go("progress", go.transform, 0, 1);
            item.spriteProgress = Go("bar", item.progressBar.transform).AddComponent<SpriteRenderer>();
            line.listItemPrefabs.Add(item);
            line.listSkins.Add(skins[i]);
        }
        return line;
    }

    static void AddZone(Transform parent, float x, float y, Item.ItemType type, Zone.ItemMode mode)
    {
        // Named after the type, such as "zone MUSIC"; its item point sits half a unit above the
        // centre of its 2×2 box.
        GameObject go = Go("zone " + type, parent, x, y, "Zone");
        Box(go, 2, 2);
        Zone zone = go.AddComponent<Zone>();
        zone.itemType = type;
        zone.itemMode = mode;
        zone.speedProgress = 0.5f;
        zone.iconGeo = Go("iconGeo", go.transform).transform;
        zone.geoItem = Go("geoItem", go.transform, 0, 0.5f).transform;
        zone.icon = Go("icon", go.transform).AddComponent<SpriteRenderer>();
        zone.completeItemFX = Go("fx", go.transform).AddComponent<ParticleSystem>();
    }
}
