/*
 * Drives the game's secondary screens through the shared GameTest helpers: the rules and about
 * page viewers, the puzzle pack picker and the end-of-round screen. Each test opens its screen the
 * way a player would, with Title() or NewGame() and then clicks, frames or direct controller
 * calls, and asserts on live object names, controller state and the static state kept in
 * CreationaryMain. Page numbers from controllers are zero-based, while page object names count
 * from 1.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ScreenTests : GameTest
{
    /// <summary>
    /// Counts how many of the names prefix + " 1" to prefix + " 3" Live reports, so a result of 1
    /// means exactly one page of a three-page viewer is present.
    /// </summary>
    static int LivePages(string prefix)
    {
        return Enumerable.Range(1, 3).Count(i => Live(prefix + " " + i));
    }

    [Fact]
    public void RulesViewer_ArrowsWrapAroundThePages_AndCloseRemovesViewerAndPage()
    {
        Title();
        Levels.Click(CreationaryMenuController.BUTTON_NAME_RULES);
        CreationaryIBRController viewer = Find<CreationaryIBRController>();
        // Going back from page 0 wraps to index 2, which is the object named "Rules Page 3".
        Levels.Click("Arrow - Previous");
        Assert.Equal(2, viewer.GetCurrentPageNum());
        Assert.True(Live("Rules Page 3"));
        Assert.Equal(1, LivePages("Rules Page"));
        // Going forward from index 2 wraps back to 0.
        Levels.Click("Arrow - Next");
        Assert.Equal(0, viewer.GetCurrentPageNum());
        Levels.Click("Button - Close");
        Assert.False(Live("Rules Viewer"));
        Assert.Equal(0, LivePages("Rules Page"));
    }

    [Fact]
    public void AboutViewer_IgnoresPagingPastEitherEnd_KeepsOnePage_AndClosesWithItsPage()
    {
        Title();
        Levels.Click(CreationaryMenuController.BUTTON_NAME_ABOUT);
        CreationaryAboutController about = Find<CreationaryAboutController>();
        // Unlike the rules viewer, going back from page 0 stays at 0.
        about.GotoPrevPage();
        Assert.Equal(0, about.GetCurrentPageNum());
        // Two forward steps from 0 stop at index 1 ("About Page 2"), so the second step past the
        // end is ignored.
        about.GotoNextPage();
        about.GotoNextPage();
        Levels.Run(Levels.FRAME);
        Assert.Equal(1, about.GetCurrentPageNum());
        Assert.True(Live("About Page 2"));
        Assert.Equal(1, LivePages("About Page"));
        Levels.Click("About Viewer");
        Assert.False(Live("About Viewer"));
        Assert.Equal(0, LivePages("About Page"));
    }

    [Fact]
    public void RulesController_ReplacesThePlacedPage_AndClosesWithIt()
    {
        // The controller is added to a template object, and its pages are set before the template
        // is cloned, so the clone starts with the placed page in its list.
        GameObject prefab = new GameObject("Viewer");
        CreationaryRulesController rules = prefab.AddComponent<CreationaryRulesController>();
        Title();
        GameObject placed = (GameObject)Object.Instantiate(new GameObject("Page 1"));
        rules.pages = new[] { placed.transform };
        GameObject viewer = (GameObject)Object.Instantiate(prefab);
        Levels.Run(Levels.FRAME);
        // Unity objects compare as false once destroyed, so this shows the original page is gone,
        // while the next line expects a page named "Page 1" to still be live in its place.
        Assert.False(placed);
        Assert.True(Live("Page 1"));
        // A direct message stands in for a click on the viewer, which must remove both the viewer
        // and its page.
        viewer.SendMessage("OnMouseDown");
        Levels.Run(Levels.FRAME);
        Assert.False(Live("Viewer"));
        Assert.False(Live("Page 1"));
    }

    [Fact]
    public void PackScreen_TogglesOnPressAndRelease_ForcesAPackOn_SavesAndSetsUpAgain()
    {
        NewGame();
        CreationaryPuzzlePackSelector[] boxes = Find<CreationaryPuzzlePackController>().packs;
        Levels.Click("Pack 2");
        Assert.False(boxes[1].GetSelected());
        Assert.Equal("Unchecked", boxes[1].stateTexture.texture.name);

        // Pressing away from Pack 1 and releasing over it must leave Pack 1 selected, so a release
        // alone does not toggle a box.
        Input.SetMouse(Vector3.zero, true);
        Levels.Run(Levels.FRAME);
        Input.SetMouse(Levels.Centre("Pack 1"), false);
        Levels.Run(Levels.FRAME);
        Assert.True(boxes[0].GetSelected());

        // Both boxes are now clicked off, yet after Continue list 0 is enabled and list 1 is not.
        Levels.Click("Pack 1");
        Levels.Click("Button - Continue");
        Assert.False(Live("Puzzle Packs"));
        Assert.True(CreationaryMain.PuzzleLists[0].enabled);
        Assert.False(CreationaryMain.PuzzleLists[1].enabled);
        // Twelve draws from "Nature" must all come from list 0, whose puzzle names start with
        // "0_".
        Assert.All(Enumerable.Range(0, 12).Select(i => CreationaryMain.NextPuzzle("Nature")), p => Assert.StartsWith("0_", p));

        Title();
        // Reloading the title keeps list 1 disabled, so the choice was saved.
        Assert.False(CreationaryMain.PuzzleLists[1].enabled);
    }

    [Fact]
    public void EndScreen_EndsTheRound_PlayAgainStartsANewGame_AndOpensTheAddresses()
    {
        NewGame();
        // A puzzle index set before the end screen loads shows that a new game resets it to 0.
        CreationaryMain.CurrentPuzzle = 3;
        Application.LoadLevel("CTA");
        Levels.Run(Levels.FRAME * 2);
        Assert.True(Requested("process=endSession"));
        Levels.Click(CreationaryMenuController.BUTTON_NAME_VIDEOS);
        Levels.Click(CreationaryMenuController.BUTTON_NAME_SHARE_ON_FB);
        Levels.Click(CreationaryCTAController.BUTTON_NAME_SEND_TO_A_FRIEND);
        // The three clicks record their addresses in click order, at indexes 0, 1 and 2.
        Assert.Equal(CreationaryMenuController.YOUTUBE_URL, Application.openedURLs[0]);
        Assert.StartsWith(CreationaryMenuController.FACEBOOK_URL, Application.openedURLs[1]);
        Assert.Matches(@"^mailto:\?subject=[^ &]+&body=http%3A%2F%2Fboardgames\.example%2Fgames%2F$", Application.openedURLs[2]);

        Levels.Click(CreationaryMenuController.BUTTON_NAME_NEW_GAME);
        Levels.Run(Levels.FRAME);
        Assert.Equal("DieRoll", Levels.level);
        Assert.Equal(0, CreationaryMain.CurrentPuzzle);
        // The die roll screen shows the zero-based puzzle index plus one.
        Assert.Equal("1 of 15", Find<CreationaryDieController>().textPuzzleNumber.text);
    }

    [Fact]
    public void EndScreen_OffTheKewlboxSite_DropsFacebook_AndMovesTheOthers()
    {
        // The page address is set before the game starts, so the end screen is laid out for
        // another site.
        Application.absoluteURL = "http://games.example/play";
        NewGame();
        Application.LoadLevel("CTA");
        Levels.Run(Levels.FRAME * 2);
        Assert.False(Live(CreationaryMenuController.BUTTON_NAME_SHARE_ON_FB));
        // With the share button removed, the other two buttons move to x positions 0.8 and 0.5,
        // compared to 4 decimal places.
        Assert.Equal(0.8f, GameObject.Find(CreationaryMenuController.BUTTON_NAME_VIDEOS).transform.position.x, 4);
        Assert.Equal(0.5f, GameObject.Find(CreationaryCTAController.BUTTON_NAME_SEND_TO_A_FRIEND).transform.position.x, 4);
    }
}
