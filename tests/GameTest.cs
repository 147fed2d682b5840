/*
 * Base class for every game test: its constructor resets the static engine and the static menu and
 * gun selections, sends console output to output, starts the command runner and waits past the
 * opening so that each test begins at the main menu. Run, Find, Shown and StartLevel are the
 * helpers the tests drive the game with.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh as the example does and is at the main menu; the engine is static.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        GunSelectionScript.SelectedGunIndex = 0;
        MainMenuScript.levelIndex = MainMenuScript.soldierIndex = 0;
        GameController.isNext = false;
        Console.SetOut(output);
        Commands.Start();
        Run("wait 1.1");
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Execute(line);
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Uses UnityEngine.Object's bool conversion, so this is true only when an active object with
    /// that name exists.
    /// </summary>
    protected static bool Shown(string name)
    {
        return GameObject.Find(name);
    }

    protected void StartLevel(int level, int soldier = 1)
    {
        Run("click Play", "click Soldierbutton" + soldier, "wait 0.1", "call MainMenuScript onLevelButtonClicked " + level, "wait 0.1");
    }
}
