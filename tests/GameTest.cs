/*
 * Gives each test a fresh game: the constructor creates a uniquely named temp folder, points
 * GAME_SAVE_DIR at it, fixes the UI culture to en-US and redirects Console output into the
 * StringWriter read as Screen. Dispose unloads the scene, restores the console and deletes the
 * folder. Tests call Start, and Restart to reload from saves.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a fresh game: its own save folder, the scene built as the host builds it.
public abstract class GameTest : IDisposable {
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
    protected readonly StringWriter screen = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest() {
        Directory.CreateDirectory(saveDir);
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saveDir);
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        Console.SetOut(screen);
    }

    protected void Start(float seconds = 0.2f) {
        GameScene.Load();
        Host.Run(seconds);
    }

    protected void Restart() {
        Host.UnloadScene();
        Start();
    }

    protected static GameManager Game => GameManager.instance;
    protected string Screen => screen.ToString();

    public void Dispose() {
        Host.UnloadScene();
        Console.SetOut(console);
        Directory.Delete(saveDir, true);
    }
}
