using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the example's scene: its own data folder, a seeded Random, the log captured.
/// </summary>
public class Session : IDisposable
{
    public readonly Scene scene;
    public readonly string folder;
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Session(int seed = 1, string folder = null)
    {
        this.folder = folder ?? Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", this.folder);
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        UnityEngine.Random.InitState(seed);
        Console.SetOut(log);
        scene = Scene.Compose();
    }

    public GameManager game => scene.game;
    public Player player => scene.game.myPlayer;
    public GuiControl gui => scene.gui;
    public string Log => log.ToString();

    public string Do(params string[] lines) => string.Concat(lines.Select(scene.Run));

    /// <summary>
    /// Quits, as the end of input does, and starts the game again on the same data.
    /// </summary>
    public Session Restart(int seed = 2)
    {
        Quit();
        return new Session(seed, folder);
    }

    /// <summary>
    /// Puts the player in and lets its health run out.
    /// </summary>
    public void PlayAndDie()
    {
        if (player == null)
            Do("play Ann", "wait 0.5");
        player.TakeDamage(10000f);
        Do("wait 0.1");
    }

    /// <summary>
    /// Empties the grid cells round a point of shapes, so that a test's shot meets nothing else.
    /// </summary>
    public static void ClearCells(Vector2 centre, int radius)
    {
        for (int x = Math.Max(0, (int)centre.x - radius); x <= Math.Min(49, (int)centre.x + radius); x++)
            for (int y = Math.Max(0, (int)centre.y - radius); y <= Math.Min(49, (int)centre.y + radius); y++)
                PoolManager.instance.map[y * 50 + x].Clear();
    }

    public static IEnumerable<StaticEnemy> All(StaticEnemyType type) => PoolManager.instance.map.SelectMany(cell => cell).Where(item => item.type == type);

    /// <summary>
    /// Moves a shape of the grid to a spot, filing it under its new cell.
    /// </summary>
    public static StaticEnemy Place(StaticEnemyType type, Vector2 at)
    {
        StaticEnemy shape = All(type).First();
        PoolManager.instance.map[(int)shape.y * 50 + (int)shape.x].Remove(shape);
        shape.x = at.x;
        shape.y = at.y;
        PoolManager.instance.map[(int)at.y * 50 + (int)at.x].Add(shape);
        return shape;
    }

    public static IEnumerable<GameObject> Clones(string prefab) => PlayerLoop.gameObjects.Where(o => o.name == prefab + "(Clone)");

    public static bool Near(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 1e-3f;

    void Quit()
    {
        scene.Run("move 0 0");
        scene.Run("fire 0 0");
        PlayerLoop.Quit();
        Console.SetOut(console);
    }

    public void Dispose()
    {
        Quit();
        Directory.Delete(folder, true);
    }
}
