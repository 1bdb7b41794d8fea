using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes the way its typed commands do, and reads what they show.</summary>
static class Play
{
    public static readonly List<string> Said = new List<string>();

    public static GamePlayManager Game => GamePlayManager.Manager;

    public static void Menu()
    {
        Said.Clear();
        Host.Output = Said.Add;
        Example.Boot(1);
    }

    /// <summary>Menu, rules, then the game scene at the start of wave 1.</summary>
    public static void Start()
    {
        Menu();
        Do("button Play", "key Space");
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Example.Command(command);
    }

    /// <summary>The screen point over a world point, with the camera where the scene puts it.</summary>
    public static string At(float x, float y) => string.Format(CultureInfo.InvariantCulture, "{0} {1}", 960 + x * 54, 540 + y * 54);

    public static void Deal(params int[] cardIds)
    {
        Game.hand = cardIds.Select(id => Example.CardPrefabs[id]).ToList();
        Game.handHolder.SetHand(Game.hand);
        Do("run");
    }

    /// <summary>Plays the card with that id into the drop zone, then clicks each cell.</summary>
    public static void Build(int cardId, params Vector2[] cells)
    {
        Deal(cardId);
        Do("drag 0 960 800");
        foreach (Vector2 cell in cells) Do("click " + At(cell.x, cell.y));
    }

    public static T Spawn<T>(GameObject prefab, float x, float y)
    {
        T spawned = Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity).GetComponent<T>();
        Do("run");
        return spawned;
    }

    public static List<string> Panels() => Host.Live<Canvas>().Where(c => c.transform.parent == null).Select(c => c.name).ToList();

    /// <summary>The hand's cards as offsets from the holder's centre, whether it is shown or not.</summary>
    public static List<float> HandOffsets()
    {
        Transform holder = Game.handHolder.transform;
        return Enumerable.Range(0, holder.childCount).Select(i => holder.GetChild(i).position.x - holder.position.x).ToList();
    }

    /// <summary>Runs frames, ten at a time, until the condition holds; false if it never does.</summary>
    public static bool RunUntil(System.Func<bool> condition, int frames = 1000)
    {
        for (int i = 0; i < frames && !condition(); i += 10) Do("run 10");
        return condition();
    }
}
