/*
 * Base for the game's test classes. The constructor resets every static that the game and the
 * engine stub keep between tests: saved preferences, random seed, screen, platform and URL, music
 * and menu flags, the frame hook and the die's instruction flag. The helpers then drive play
 * through Levels by frames, clicks and touches, stepping from the title to a new game and on to
 * the gameplay level. Because tests share this static state, they run one at a time.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh through the example's levels: the web player on the kewlbox site.
public abstract class GameTest
{
    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.seed = 3;
        Screen.width = 1024;
        Screen.height = 768;
        Application.platform = RuntimePlatform.WindowsWebPlayer;
        Application.absoluteURL = "http://www.kewlbox.com/play";
        CreationaryMain.musicOn = true;
        CreationaryGameMenuButton.menuDisplayed = false;
        Levels.onFrame = null;
        SetStatic(typeof(CreationaryDieController), "mShowInstructions", true);
    }

    protected static void SetStatic(Type type, string field, object value)
    {
        // Only private statics are found; a misspelt name makes GetField return null and SetValue
        // throw.
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    protected static T Find<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }
    protected static bool Live(string name) { return GameObject.Find(name); }
    protected static bool Requested(string part) { return WWW.requests.Any(r => r.Contains(part)); }

    protected static void Touch(Vector2 at, TouchPhase phase)
    {
        Input.touches = new[] { new Touch { position = at, phase = phase } };
        Levels.Run(Levels.FRAME);
        // Began and Moved touches stay in Input for later frames, while Ended clears them after
        // its own frame.
        if (phase == TouchPhase.Ended) Input.touches = new Touch[0];
    }

    /// <summary>
    /// Thousands separators are stripped first, so 4,850 reads as 4850.
    /// </summary>
    protected static int Number(GUIText text) { return int.Parse(text.text.Replace(",", "")); }

    protected static void Title()
    {
        Levels.Start();
        Levels.Run(Levels.FRAME);
    }

    protected static void NewGame()
    {
        Title();
        Levels.Click(CreationaryMenuController.BUTTON_NAME_NEW_GAME);
        Levels.Run(Levels.FRAME);
    }

    protected static CreationaryGameController Gameplay()
    {
        NewGame();
        CreationaryGameController game = Levels.ThrowToGameplay(new Vector3(12, 7, 0));
        Assert.NotNull(game);
        return game;
    }
}
