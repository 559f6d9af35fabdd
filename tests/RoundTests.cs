/*
 * Plays whole rounds through the level helpers: rolling the die by mouse and by touch, a right and
 * a wrong answer in gameplay, the last puzzle, the colour notice on the sixth puzzle, and pausing
 * through the game menu. Each test reads the on-screen GUIText and the static CreationaryMain
 * state to check what the round chose and scored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    [Fact]
    public void DieRoll_ByMouse_RollsToTheTopSide_PlaysItsSound_LeavesAndLoadsItsPuzzle()
    {
        NewGame();
        CreationaryDieController die = Find<CreationaryDieController>();
        Assert.Contains("clicking", die.textMessaging[0].text);
        Levels.Click("Button - Continue");
        Levels.ThrowDie(new Vector3(12, 7, 0), 5);
        Assert.Equal("", die.textMessaging[0].text);
        Levels.Run(Levels.FRAME);
        AudioSource bounce = die.dieModel.GetComponent<AudioSource>();
        Assert.True(bounce.isPlaying);
        // Each bounce is played at a pitch within 15 percent of normal.
        Assert.InRange(bounce.pitch, 0.85f, 1.15f);

        Assert.True(Levels.RunUntil(() => die.audio.lastPlayed, 2));
        // The side facing up is the one whose world y is highest, and the last clip played must
        // carry its name.
        string top = die.dieSides.OrderBy(side => side.position.y).Last().name;
        Assert.Equal(top, die.audio.lastPlayed.name);
        Assert.True(Levels.RunUntil(() => Levels.level == "Gameplay", 5));
        Assert.Equal(50f, die.dieModel.position.x, 3);
        Assert.Equal("Die Leaves", die.audio.lastPlayed.name);

        // Only Random2 doubles the points and any other side leaves the multiplier at 1; only
        // named sides fix the category.
        Assert.Equal(top == "Random2" ? 2 : 1, CreationaryMain.POINT_MULTIPLIER);
        if (!top.StartsWith("Random")) Assert.Equal(top, CreationaryMain.CurrentCategory);
        string[] levels = (string[])CreationaryMain.PuzzleLists[CreationaryMain.CurrentAssetPack].lists[CreationaryMain.CurrentCategory];
        // The puzzle name is Puzzle followed by an entry of the chosen pack's list for that
        // category.
        Assert.Contains(CreationaryMain.CurrentPuzzleName, levels.Select(n => "Puzzle" + n));

        Application.LoadLevel("DieRoll");
        Levels.Run(Levels.FRAME * 2);
        die = Find<CreationaryDieController>();
        Assert.Equal("", die.textMessaging[0].text);
        // Compared with == rather than Assert.Null, because a destroyed object equals null only
        // through Object's operator while its reference stays set.
        Assert.True(die.messagingBox == null);
        Assert.Equal("2 of 15", die.textPuzzleNumber.text);
    }

    [Fact]
    public void DieRoll_ByTouch_ShowsTheDeviceMessage_AndRollsOnRelease()
    {
        Application.platform = RuntimePlatform.Android;
        NewGame();
        Assert.Contains("releasing", Find<CreationaryDieController>().textMessaging[0].text);
        Levels.Click("Button - Continue");
        Vector2 at = new Vector2(512, 384);
        Touch(at, TouchPhase.Began);
        // The drag starts at the centre of the 1024 by 768 screen and takes four steps of (10, 6),
        // ending at (552, 408) before release.
        for (int i = 0; i < 4; i++)
        {
            at += new Vector2(10, 6);
            Touch(at, TouchPhase.Moved);
        }
        Touch(at, TouchPhase.Ended);
        Assert.True(Levels.RunUntil(() => Levels.level == "Gameplay", 10));
    }

    [Fact]
    public void RightAnswer_CountsDown_ScoreFalls_AddsTheRoundScore_Spins_AndGoesBackToTheDieRoll()
    {
        CreationaryGameController game = Gameplay();
        // The puzzle's bundle is the last request, built from the pack's file prefix, the category
        // and .unity3d.
        Assert.Equal(CreationaryMain.PUZZLE_PACK_FILES[CreationaryMain.CurrentAssetPack] + CreationaryMain.CurrentCategory + ".unity3d", WWW.requests.Last());
        Assert.Equal(CreationaryMain.CurrentPuzzleName, game.model.name);
        Assert.Equal("1 of 15", game.textPuzzleNumber.text);

        GUIText countdown = game.textCountdownMessaging[0];
        List<string> shown = new List<string>();
        // Records each change of the countdown text and skips the blank text before the first
        // number, so the list holds no repeats.
        Levels.onFrame = () => { if (shown.LastOrDefault() != countdown.text && (shown.Count > 0 || countdown.text != "")) shown.Add(countdown.text); };
        Assert.True(Levels.RunUntil(() => shown.LastOrDefault() == "", 6));
        Assert.Equal(new[] { "3...", "2...", "1...", "BUILD!", "" }, shown);
        int start = Number(game.textRoundScore);
        // A round starts at 5000 points times the multiplier, for example 10000 after a Random2
        // roll.
        Assert.Equal(5000 * CreationaryMain.POINT_MULTIPLIER, start);
        Levels.Run(2);
        // Two seconds later the score has fallen but has not reached 0.
        Assert.InRange(Number(game.textRoundScore), 1, start - 1);

        CreationaryGameAnswer right = game.answers.Single(a => a.guiTexture.texture == game.model.answerIcons[0]);
        Assert.All(game.answers, a => Assert.Equal(0f, a.highlight.color.a));
        Levels.Answer(game, true);
        Assert.Equal(new Color(1, 1, 1, 0.5f), right.highlight.color);
        Transform built = game.model.transform.GetChild(0);
        // A |w| below 0.5 means the built part has turned more than 120 degrees, since w is the
        // cosine of half the angle.
        Assert.True(Levels.RunUntil(() => System.Math.Abs(built.localRotation.w) < 0.5f, 10));
        Assert.True(Levels.RunUntil(() => Levels.level != "Gameplay", 20));
        Assert.Equal("DieRoll", Levels.level);
        Assert.Equal("Great job!", game.textGameMessaging[0].text);
        // The round score shown at the end is what GetScore reports, and one frame later the die
        // roll's total shows the same text.
        Assert.Equal(Number(game.textRoundScore), CreationaryGameController.GetScore());
        Levels.Run(Levels.FRAME);
        Assert.Equal(game.textRoundScore.text, Find<CreationaryDieController>().textTotalScore.text);
    }

    [Fact]
    public void WrongAnswer_DropsTheModel_AndLosesToTheEndScreen()
    {
        CreationaryGameController game = Gameplay();
        Assert.True(Levels.AwaitBuild(game));
        Levels.Answer(game, false);
        // The wrong pick is marked dark red at half alpha; the stub's Color == compares exactly.
        Assert.Contains(game.answers, a => a.highlight.color == new Color(0.5f, 0, 0, 0.5f));
        Assert.True(Levels.RunUntil(() => Levels.level != "Gameplay", 20));
        Assert.Equal("CTA", Levels.level);
        Assert.Equal("You lost!", game.textGameMessaging[0].text);
        Assert.Equal("0", game.textRoundScore.text);
        Assert.Equal(0, CreationaryGameController.GetScore());
        // Every brick of the dropped model ends more than 10 below its parent's origin.
        foreach (Transform brick in game.model.transform.GetChild(0))
            Assert.True(brick.localPosition.y < -10);
    }

    [Fact]
    public void FifteenthPuzzle_EndsInTheEndScreen()
    {
        NewGame();
        // Puzzle 4 at difficulty 3 reads 15 of 15, which fits five puzzles to a difficulty: (3 −
        // 1) × 5 + 4 + 1 = 15.
        CreationaryMain.CurrentPuzzle = 4;
        CreationaryMain.CurrentDifficulty = 3;
        CreationaryGameController game = Levels.ThrowToGameplay(new Vector3(12, 7, 0));
        Assert.Equal("15 of 15", game.textPuzzleNumber.text);
        Assert.True(Levels.AwaitBuild(game));
        Levels.Answer(game, true);
        Assert.True(Levels.RunUntil(() => Levels.level != "Gameplay", 20));
        Assert.Equal("CTA", Levels.level);
    }

    [Fact]
    public void SixthPuzzle_ShowsTheColourNoticeBeforeTheCountdown()
    {
        NewGame();
        CreationaryMain.CurrentPuzzle = 5;
        CreationaryGameController game = Levels.ThrowToGameplay(new Vector3(12, 7, 0));
        Assert.Equal("6 of 15", game.textPuzzleNumber.text);
        Levels.Run(Levels.FRAME * 2);
        Assert.True(Live("Colour Notice"));
        // The notice is gone by the time the countdown shows its first number.
        Assert.True(Levels.RunUntil(() => game.textCountdownMessaging[0].text == "3...", 6));
        Assert.False(Live("Colour Notice"));
    }

    [Fact]
    public void GameMenu_PausesTheCountdownAndTheBuild_ReturnResumesWithoutThePausedTime()
    {
        CreationaryGameController game = Gameplay();
        GUIText countdown = game.textCountdownMessaging[0];
        Assert.True(Levels.RunUntil(() => countdown.text == "2...", 5));
        Levels.Click("Button - Game Menu");
        Assert.True(Live("Game Menu"));
        // Five seconds with the menu open must not advance the countdown, which still shows 2...
        // after return.
        Levels.Run(5);
        Levels.Click(CreationaryMenuController.BUTTON_NAME_RETURN);
        Levels.Run(Levels.FRAME * 3);
        Assert.Equal("2...", countdown.text);

        Assert.True(Levels.AwaitBuild(game));
        Levels.Click("Button - Game Menu");
        int before = Number(game.textRoundScore);
        Levels.Run(5);
        // The score is frozen while the menu is open, and two frames after return it may fall by
        // at most 200.
        Assert.Equal(before, Number(game.textRoundScore));
        Levels.Click(CreationaryMenuController.BUTTON_NAME_RETURN);
        Levels.Run(Levels.FRAME * 2);
        Assert.InRange(Number(game.textRoundScore), before - 200, before);
    }
}
