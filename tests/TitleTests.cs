/*
 * Checks the title screen and its shared game state: how packs load and are restored, how a new
 * game resets statics, which screens the title menu opens, the in-game menu flag, the music
 * toggle, and touch input on a phone platform. Each test starts from Title() or NewGame() in
 * GameTest and reads the results from CreationaryMain's static fields, requested addresses and
 * live objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
    [Fact]
    public void Start_FillsPacksFromTheShippedList_RestoresSavedChoices_StartsPings()
    {
        Title();
        Assert.Equal(new[] { "Starter", "Expansion" }, CreationaryMain.PuzzleLists.Select(p => p.name));
        Assert.Equal(new[] { "PackStarter_", "PackExpansion_" }, CreationaryMain.PUZZLE_PACK_FILES);
        // Pack 1 ("Expansion") holds the lists loaded from the "PackExpansion_" files; its
        // "Nature" entry is the array "7", "8".
        Assert.Equal(new[] { "7", "8" }, (string[])CreationaryMain.PuzzleLists[1].lists["Nature"]);
        Assert.True(CreationaryMain.onKewlbox);
        Assert.True(Requested("process=endPlay"));

        // Pack 1 is disabled and saved, and a second Title() must restore that choice while pack 0
        // stays enabled.
        CreationaryMain.PuzzleLists[1].enabled = false;
        CreationaryMain.SavePuzzleConfig();
        Title();
        Assert.True(CreationaryMain.PuzzleLists[0].enabled);
        Assert.False(CreationaryMain.PuzzleLists[1].enabled);
    }

    [Fact]
    public void NewGame_StartsFromPuzzleOne_WithScoreZero_AndLoadsTheDieRoll()
    {
        // Stale values are set in statics first, including the private score through reflection,
        // so that the asserts show NewGame resets them to 0, 1 and 0.
        SetStatic(typeof(CreationaryGameController), "mTotalScore", 900);
        CreationaryMain.CurrentPuzzle = 4;
        CreationaryMain.CurrentDifficulty = 3;
        NewGame();
        Assert.Equal("DieRoll", Levels.level);
        Assert.Equal(0, CreationaryMain.CurrentPuzzle);
        Assert.Equal(1, CreationaryMain.CurrentDifficulty);
        Assert.Equal(0, CreationaryGameController.GetScore());
        Assert.True(Requested("process=ping3"));
        Assert.Equal("1 of 15", Find<CreationaryDieController>().textPuzzleNumber.text);
    }

    [Fact]
    public void TitleMenu_OpensOneSubScreenAtATime_AndTheAddresses()
    {
        Title();
        Levels.Click(CreationaryMenuController.BUTTON_NAME_RULES);
        // While the rules viewer is open, the about button is ignored.
        Levels.Click(CreationaryMenuController.BUTTON_NAME_ABOUT);
        Assert.True(Live("Rules Viewer"));
        Assert.False(Live("About Viewer"));
        Levels.Click("Button - Close");
        Assert.False(Live("Rules Viewer"));

        Levels.Click(CreationaryMenuController.BUTTON_NAME_ABOUT);
        Assert.True(Live("About Viewer"));
        // Clicking the about viewer itself closes it.
        Levels.Click("About Viewer");
        Levels.Click(CreationaryMenuController.BUTTON_NAME_PUZZLES);
        Assert.True(Live("Puzzle Packs"));
        Levels.Click("Button - Continue");

        Levels.Click(CreationaryMenuController.BUTTON_NAME_VIDEOS);
        Levels.Click(CreationaryMenuController.BUTTON_NAME_SHARE_ON_FB);
        // Assert.Collection requires exactly these two addresses in order, so none of the earlier
        // menu clicks opened an address.
        Assert.Collection(Application.openedURLs,
            url => Assert.Equal(CreationaryMenuController.YOUTUBE_URL, url),
            url => Assert.Matches(@"^http://www\.facebook\.com/sharer\.php\?u=http%3A%2F%2Fboardgames\.example%2Fgames%2F&t=[^ &]+$", url));
    }

    [Fact]
    public void GameMenu_Return_ClosesTheMenu_AndClearsMenuDisplayed()
    {
        NewGame();
        // Continue leaves the die roll screen before the game menu button is clicked.
        Levels.Click("Button - Continue");
        Levels.Click("Button - Game Menu");
        Assert.True(Live("Game Menu"));
        // The menu's open state is also kept in a static flag, which Return must clear.
        Assert.True(CreationaryGameMenuButton.menuDisplayed);
        Levels.Click(CreationaryMenuController.BUTTON_NAME_RETURN);
        Assert.False(Live("Game Menu"));
        Assert.False(CreationaryGameMenuButton.menuDisplayed);
    }

    [Fact]
    public void SoundButton_FlipsMusic_StopsAndRestartsTheTitleMusic_AndSwapsItsIcon()
    {
        Title();
        AudioSource music = GameObject.Find("Title").GetComponent<AudioSource>();
        GUITexture icon = GameObject.Find("Button - Sound").GetComponent<GUITexture>();
        Texture on = icon.texture;
        Assert.True(music.isPlaying);

        Levels.Click("Button - Sound");
        Assert.False(CreationaryMain.musicOn);
        Assert.False(music.isPlaying);
        Assert.Equal("Sound Off", icon.texture.name);

        Levels.Click("Button - Sound");
        Assert.True(CreationaryMain.musicOn);
        Assert.True(music.isPlaying);
        // The second click must restore the original icon texture, not just a texture with the
        // same name.
        Assert.Equal(on, icon.texture);
    }

    [Fact]
    public void TouchesOnAButton_BecomeMouseMessages()
    {
        // The platform is set before Title() so that touch input is routed to the buttons.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Title();
        Vector2 sound = Levels.Centre("Button - Sound");
        // Began and Ended on the sound button must act as one click and turn music off.
        Touch(sound, TouchPhase.Began);
        Touch(sound, TouchPhase.Ended);
        Assert.False(CreationaryMain.musicOn);

        GUITexture rules = GameObject.Find(CreationaryMenuController.BUTTON_NAME_RULES).GetComponent<GUITexture>();
        Texture normal = rules.texture;
        Touch(Levels.Centre(rules.name), TouchPhase.Began);
        // Touching down on a button swaps in its pressed texture.
        Assert.NotEqual(normal, rules.texture);
        // Ending the touch away from the button restores the normal texture and does not open the
        // rules viewer.
        Touch(Vector2.zero, TouchPhase.Ended);
        Assert.Equal(normal, rules.texture);
        Assert.False(Live("Rules Viewer"));
    }
}
