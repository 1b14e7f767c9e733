using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using Xunit;

/// <summary>
/// The game started as run/ starts it, in a data folder of its own; a restart begins again from
/// the saves, as a new process would.
/// </summary>
public sealed class GameSession : IDisposable
{
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());

    private readonly int seed;

    /// <summary>Every exception the engine logged since the game started, with its stack.</summary>
    private static readonly List<string> exceptions = new List<string>();

    static GameSession()
    {
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception) exceptions.Add(text + "\n" + stack);
        };
    }

    /// <summary>Starts the game; the random draws follow the seed, so a test plays the same each run.</summary>
    public GameSession(int seed = 0)
    {
        this.seed = seed;
        Begin();
    }

    public static PlayerData Player => PlayerData.Instance;

    /// <summary>The screen point of a world point, as the drag action takes it.</summary>
    public static string Point(Vector3 world)
    {
        Vector2 p = RectTransformUtility.WorldToScreenPoint(null, world);
        return p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>Dragging a car from seat to seat on the main screen.</summary>
    public static string Drag(int from, int to) => "drag seatPanel " + Seat(from) + " " + Seat(to);

    /// <summary>Dragging a car from its seat to the trash, which sells it.</summary>
    public static string ToTrash(int from) => "drag seatPanel " + Seat(from) + " " + Point(MainPanel.Instance.btnDelete.transform.position);

    public static string Seat(int i) => Point(SeatPanel.Instance.seatItemList[i].transform.position);

    /// <summary>Carries out the player's actions, one a line, and gives back what they answered.</summary>
    public string Do(params string[] actions) => string.Concat(actions.Select(Host.Do));

    public void Restart()
    {
        Host.Quit();
        Begin();
    }

    /// <summary>No script threw since the game started.</summary>
    public void AssertNoExceptions()
    {
        Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
    }

    public void Dispose()
    {
        Host.Quit();
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }

    private void Begin()
    {
        foreach (Type t in typeof(PlayerData).Assembly.GetTypes())
        {
            for (Type b = t.BaseType; b != null; b = b.BaseType)
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(SingletonBase<>) && b.GetGenericArguments()[0] == t)
                    b.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        DOTween.KillAll();
        Time.timeScale = 1f;
        exceptions.Clear();
        UnityEngine.Random.InitState(seed);
        Host.Start(DataPath);
    }
}
