/*
 * Starts the game as the example does, in a fresh save folder, for each test: the persistent
 * SceneChanger object, the main menu and one frame. What the game prints is kept in Printed.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class World : IDisposable
{
    protected readonly string dir = Directory.CreateTempSubdirectory("game").FullName;
    private readonly StringWriter printed = new StringWriter();
    private readonly TextWriter standardOut = Console.Out;

    public World()
    {
        Console.SetOut(printed);
        Host.Reset();
        UnityEngine.Random.InitState(7);
        Scenes.Register(dir);
        Host.Load("MainMenu");
        Host.Frame();
    }

    protected static GameManager Game { get { return GameManager.Instance; } }
    protected string Printed { get { return printed.ToString(); } }

    protected static void NewPlayer(string name = "BOB")
    {
        Game.LoadPlayerData(Game.AddPlayer(name));
    }

    /// <summary>Runs one of the example's typed commands.</summary>
    protected static void Do(string command)
    {
        Commands.Run(command);
    }

    protected static T Find<T>(string path)
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    protected static void Wait(float seconds)
    {
        Host.Run(seconds);
    }

    public void Dispose()
    {
        Console.SetOut(standardOut);
        Directory.Delete(dir, true);
    }
}
