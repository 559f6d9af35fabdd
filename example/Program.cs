// Plays one game from the title as a user would: New Game, Continue on the pack screen, a throw of
// the die, the countdown, a click on an answer, round after round until the end screen. One word
// per round, right or wrong, picks the answer it clicks (none: right every round).
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

static class Program
{
    static Dictionary<GUIText, string> sShown = new Dictionary<GUIText, string>();
    static int sFrames, sRequests, sOpened;

    static int Main(string[] args)
    {
        UnityEngine.Random.seed = 1;
        Application.platform = RuntimePlatform.WindowsWebPlayer;
        Application.absoluteURL = "http://www.kewlbox.com/games/play";
        Levels.onFrame = Report;
        Levels.Start();
        Levels.Run(0.5f);
        Levels.Click(CreationaryMenuController.BUTTON_NAME_NEW_GAME);

        for (int round = 0; Levels.level != "CTA"; round++)
        {
            Levels.Run(0.5f);
            CreationaryGameController game = Levels.ThrowToGameplay(new Vector3(12 + round, 7, 0));
            if (!game) return Fail("the die gave no puzzle");
            if (!Levels.AwaitBuild(game)) return Fail("the countdown did not end");
            Levels.Answer(game, round >= args.Length || args[round] != "wrong");
            if (!Levels.RunUntil(() => Levels.level != "Gameplay", 30)) return Fail("the round did not end");
        }
        Levels.Run(0.5f);
        Console.WriteLine("End screen; total score " + CreationaryGameController.GetScore());
        return 0;
    }

    static int Fail(string why)
    {
        Console.WriteLine("Stopped: " + why);
        return 1;
    }

    // Every half second, the texts that changed; after every frame, the requests and addresses opened.
    static void Report()
    {
        for (; sRequests < WWW.requests.Count; sRequests++) Console.WriteLine("Request: " + WWW.requests[sRequests]);
        for (; sOpened < Application.openedURLs.Count; sOpened++) Console.WriteLine("Opened: " + Application.openedURLs[sOpened]);
        if (++sFrames % 15 != 0) return;
        CreationaryDieController die = (CreationaryDieController)Object.FindObjectOfType(typeof(CreationaryDieController));
        CreationaryGameController game = (CreationaryGameController)Object.FindObjectOfType(typeof(CreationaryGameController));
        List<GUIText> texts = new List<GUIText>();
        if (die) texts.AddRange(new[] { die.textPuzzleNumber, die.textTotalScore, die.textMessaging[0] });
        if (game) texts.AddRange(new[] { game.textPuzzleNumber, game.textCountdownMessaging[0], game.textRoundScore, game.textGameScore, game.textGameMessaging[0] });
        foreach (GUIText text in texts)
        {
            string last;
            if (text && (sShown.TryGetValue(text, out last) ? last != text.text : text.text != ""))
            {
                sShown[text] = text.text;
                Console.WriteLine("  " + text.name + ": " + text.text.Replace("\n", " "));
            }
        }
    }
}
