using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts as the player does: a fresh process's statics, a data folder of its own, the
/// example host's boot scene. A script exception anywhere fails the test.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        globalStats.difficultyLevel = 0;
        globalStats.baseGameSpeed = 1;
        globalStats.placesToStartOverride = Movement.placesToStart.NORMAL;
        VmanScript.isCurrentlyVman = VmanScript.metaVman = false;
        VmanScript.vmanScore = VmanScript.vmanTimeLeft = 0;
        cloneShaderScript.cloneFadeScalar = 1;
        DOTween.KillAll();
        LocalizationSettings.SelectedLocale = LocalizationSettings.ProjectLocale;
        Program.Start(Data);
    }

    /// <summary>Boots to the main menu and presses a new-game button; returns once the Overworld runs.</summary>
    protected void NewGame(string button = "NormalButton") => FromMenu(button, "OnPressed");

    /// <summary>The menu's continue button in this process, whose statics stay (a new start is NewRun's).</summary>
    protected void Restart(string method = "changeScene")
    {
        Assert.Empty(Engine.Errors);
        Program.Start(Data);
        FromMenu("MenuCanvas", method);
    }

    void FromMenu(string objectName, string method)
    {
        Run("20");
        Assert.Equal(Scenes.MainMenu, SceneManager.GetActiveScene().name);
        Program.Click(objectName, method);
        for (int i = 0; i < 20 && SceneManager.GetActiveScene().name != Scenes.Overworld; i++) Run("10");
        Assert.Equal(Scenes.Overworld, SceneManager.GetActiveScene().name);
        Run("30");
    }

    protected static void Run(string line) => Program.RunCommand(line);

    /// <summary>A new program run on this test's data folder: the example host as a process of its own, fed these
    /// typed lines; returns its status lines and fails on a script error.</summary>
    protected string[] NewRun(params string[] lines)
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(typeof(Program).Assembly.Location);
        start.ArgumentList.Add(Data);
        using Process run = Process.Start(start);
        var errors = run.StandardError.ReadToEndAsync();
        run.StandardInput.Write(string.Join("\n", lines) + "\n");
        run.StandardInput.Close();
        string[] status = run.StandardOutput.ReadToEnd().Split('\n').Where(l => l.StartsWith("[")).ToArray();
        run.WaitForExit();
        Assert.True(run.ExitCode == 0, errors.Result);
        return status;
    }

    public void Dispose()
    {
        var errors = Engine.Errors.ToArray();
        Engine.Reset();
        try { Directory.Delete(Data, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        Assert.Empty(errors);
    }
}
