// The Player's scenes on the engine stand-in, stepped by the test, against the server stand-in on a
// free loopback port; what the game prints is kept in Output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds one separate game run per test and lets the test drive it. Each run gets a temporary
/// prefs folder, a game server on a free loopback port with one seeded account, and the engine
/// reset and loaded at its first scene, with console output captured. Tests call Run to execute
/// Player commands and advance time, and Until to step fixed frames until a condition holds. The
/// engine, console and environment variables are shared by the whole process, so the assembly turns
/// off parallel tests, and Dispose puts the console back, stops the server and resets the engine.
/// </summary>
public sealed class Harness : IDisposable
{
    public readonly GameServer Server;
    public readonly Account Agent = new Account { username = "agent1", password = "secret1", name = "Agent One", credit = 5000 };
    public readonly StringWriter Output = new StringWriter();
    /// <summary>
    /// A GUID makes each harness's folder unique, so prefs written by one test are never read by
    /// another.
    /// </summary>
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    readonly TextWriter console = Console.Out;

    public Harness()
    {
        Directory.CreateDirectory(Folder);
        // Points the prefs file at Folder, so tests can read PlayerPrefs.json from there.
        Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", Folder);
        // Clears any save folder left by an earlier test; a test that wants a saved ticket copy
        // sets its own.
        Environment.SetEnvironmentVariable("SFB_SAVE_DIR", null);
        // Binding to port 0 lets the OS pick a free port, which is then released and given to the
        // server.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Server = new GameServer(new List<Account> { Agent });
        Server.Start(port);
        Engine.Reset();
        Engine.SettleRequests = true;
        Scenes.Register(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets"));
        // Rewrites every field of Scenes.Urls to use the chosen port; with port 50123, ":8765/"
        // becomes ":50123/". Each field must hold a string, or the cast throws.
        foreach (var field in typeof(Url_Data).GetFields())
            field.SetValue(Scenes.Urls, ((string)field.GetValue(Scenes.Urls)).Replace(":8765/", ":" + port + "/"));
        // From here on, everything the game prints goes to Output, so tests can check lines such
        // as "[sound] login_sound".
        Console.SetOut(Output);
        // One 0.02 s step after loading lets the first scene run its startup before any command is
        // issued.
        Engine.LoadScene(Engine.AddressOf(0));
        Engine.Step(0.02f);
    }

    /// <summary>Runs the Player's commands, each followed by a frame.</summary>
    public void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            float wait = Commands.Execute(command);
            // Time always moves by at least one fixed step, so a command that returns no wait
            // still gets a frame to take effect.
            Engine.Advance(Math.Max(wait, Engine.FixedStep));
        }
    }

    public void Until(Func<bool> done, float seconds = 10)
    {
        // Counts simulated time, not wall-clock time, and checks done before each step; the final
        // assert fails the test with "timed out".
        for (float t = 0; t < seconds && !done(); t += Engine.FixedStep) Engine.Step(Engine.FixedStep);
        Assert.True(done(), "timed out");
    }

    public string Text(string name) => Commands.Find(name).GetComponent<TextMeshProUGUI>().text;

    public void LogIn()
    {
        Run("type Username agent1", "type Password secret1", "call BC_LoginManager.TriggerLogin");
        Until(() => Engine.SceneName == "LY");
        // The extra frame lets the lobby finish starting before the caller reads its UI.
        Engine.Step(0.02f);
    }

    public T Open<T>(string asset, string scene) where T : UnityEngine.Object
    {
        LogIn();
        Run("call Lobby_Manager.ChooseGame " + asset);
        Until(() => Engine.SceneName == scene);
        Engine.Step(0.02f);
        // Returns the first live object of type T in the loaded game scene.
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Server.Stop();
        Engine.Reset();
    }
}
