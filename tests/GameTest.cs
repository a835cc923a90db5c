using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh start of the game: engine and the scripts' static state reset, its own
/// saved-data folder, the example's own scene builders, and what the game prints captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    TcpListener adServer;

    protected GameTest()
    {
        Console.SetOut(output);
        Application.persistentDataPath = Directory.CreateTempSubdirectory("game-test").FullName;
        Environment.SetEnvironmentVariable("http_proxy", null);
        NewProcess();
    }

    static void NewProcess()
    {
        EngineLoop.Reset();
        foreach (var field in typeof(GameManager).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            if (!field.FieldType.IsValueType && field.FieldType != typeof(string) && !field.IsLiteral) field.SetValue(null, null);
        Scenes.Register();
        Screen.width = 1080;
        Screen.height = 1920;
        Screen.dpi = 400;
    }

    /// <summary>Points the game's ad address at a new ad server stand-in on a free port, or at a closed one; the one before stops.</summary>
    protected void AdServer(bool up)
    {
        adServer?.Stop();
        adServer = global::AdServer.Start(0);
        int port = ((System.Net.IPEndPoint)adServer.LocalEndpoint).Port;
        if (!up) adServer.Stop();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineLoop.Frame();
    }

    /// <summary>Starts the game as a player does: Splash, then Home once its scripts have started.</summary>
    protected static void StartGame()
    {
        SceneManager.LoadScene("Splash");
        Frames(3);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    /// <summary>A new process on the same saved data.</summary>
    protected void Restart()
    {
        Assert.DoesNotContain("Exception", output.ToString());
        NewProcess();
    }

    protected static GameObject Find(string name) => EngineLoop.Find(name);
    protected static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public void Dispose()
    {
        Console.SetOut(console);
        adServer?.Stop();
        Assert.DoesNotContain("Exception", output.ToString());
    }
}
