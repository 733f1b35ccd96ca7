using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the start's scene through its own input lines, as a player types them.</summary>
static class Play
{
    public static readonly string[] Move = { "A D S W", "J L K I" };
    public static readonly string[] Actions = { "E Q Z X C", "O U N M B" };

    public static void Start(string prefs = null)
    {
        PlayerPrefs.path = prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        Program.Start();
    }

    public static void Run(string line) { Program.Run(line); }

    /// <summary>Frames of a line, with one more to release the keys.</summary>
    public static void Hold(int player, int action, int frames) { Run(frames + " " + Key(player, action)); }

    public static void Tap(int player, int action = 1) { Hold(player, action, 1); }

    static string Key(int player, int action) { return Actions[player].Split(' ')[action - 1]; }

    public static void Round(int p1 = 1, int p2 = 2)
    {
        Start();
        Tap(0, p1);
        Tap(1, p2);
        Run("40");
    }

    public static GameDirector Director { get { return GameManager.instance.gameDirector; } }
    public static GameScene Scene { get { return Director.gameScene; } }
    public static PlayerManager P(int i) { return Scene.listPlayers[i]; }

    /// <summary>Walks a player to (x, y) in whole tenths, the distance it moves a frame.</summary>
    public static void Walk(int player, float x, float y)
    {
        string[] keys = Move[player].Split(' ');
        Vector3 at = P(player).transform.position;
        int dx = (int)Math.Round((x - at.x) * 10), dy = (int)Math.Round((y - at.y) * 10);
        if (dx != 0) Run(Math.Abs(dx) + " " + keys[dx < 0 ? 0 : 1]);
        if (dy != 0) Run(Math.Abs(dy) + " " + keys[dy < 0 ? 2 : 3]);
    }

    public static Item[] OnLine()
    {
        return UnityEngine.Object.FindObjectsOfType<Item>().Where(i => i.transform.parent == Scene.itemLineManager.geoItem).ToArray();
    }

    /// <summary>Lets frames pass, ten seconds at most, until a line item is within 0.2 of x.</summary>
    public static void WaitForLineItemAt(float x)
    {
        for (int i = 0; i < 600 && !OnLine().Any(item => Math.Abs(item.transform.position.x - x) < 0.2f); i++) Run("0");
    }

    /// <summary>Puts a new item of that kind in a player's hands, as a catch does.</summary>
    public static Item Give(int player, Item.ItemType type, Item.State state = Item.State.RAW)
    {
        ItemLineManager line = Scene.itemLineManager;
        int id = Math.Max(0, line.listItemPrefabs.FindIndex(p => p.itemType == type));
        Item item = UnityEngine.Object.Instantiate(line.listItemPrefabs[id], Scene.geoItems);
        item.Setup(line.listSkins[id], 0);
        item.itemType = type;
        item.itemState = state;
        P(player).TakeItem(item);
        return item;
    }

    public static Zone ZoneOf(Item.ItemType type)
    {
        return UnityEngine.Object.FindObjectsOfType<Zone>().First(z => z.itemType == type);
    }

    public static string Skin(Item item) { return item.spine.skeleton.Skin.Name; }
}
