/*
 * Checks the tracking requests the game sends and the layout of the title and gameplay screens:
 * ping fields and timing, which platforms send, the background's stretch and art choice, sidebar
 * positions, the slide show and a text panel.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PingAndLayoutTests : GameTest
{
    [Fact]
    public void Pings_CarryTheirFields_AndTheRichPingRepeatsEveryMinute()
    {
        // Both counters are reset so numbering starts at 0, whatever earlier tests left.
        KBPings.mPlayNum = 0;
        SetStatic(typeof(KBPings), "mPingCounter", 0);
        NewGame();
        Application.LoadLevel("CTA");
        // After 61 seconds on the end screen the rich ping has fired at 0 and again at 60, so
        // exactly two are expected.
        Levels.Run(61);
        string start = WWW.requests.Single(r => r.Contains("process=ping3"));
        Assert.All(new[] { "?gameId=", "&clientId=", "&type=3", "&version=", "&uid=" }, field => Assert.Contains(field, start));
        // The session end must carry, as its last field, a whole-number time of at least 1.
        Assert.Matches("process=endSession&time=[1-9][0-9]*$", WWW.requests.Single(r => r.Contains("process=endSession")));
        string[] rich = WWW.requests.Where(r => r.Contains("process=endPlay")).ToArray();
        Assert.Equal(2, rich.Length);
        Assert.Contains("&playNum=0&", rich[0]);
        Assert.Contains("&time=0&", rich[0]);
        Assert.Contains("&playNum=1&", rich[1]);
        Assert.Contains("&time=60&", rich[1]);
    }

    [Theory]
    [InlineData(RuntimePlatform.WindowsPlayer, false)]
    [InlineData(RuntimePlatform.WindowsEditor, true)]
    public void Pings_AreSentOnlyFromTheWebPlayerAndTheEditor(RuntimePlatform platform, bool sent)
    {
        Application.platform = platform;
        NewGame();
        Application.LoadLevel("CTA");
        Levels.Run(Levels.FRAME * 2);
        Assert.Equal(sent, WWW.requests.Any());
    }

    [Fact]
    public void TitleBackground_StretchesToAWiderScreen_AndShowsTheHighResArt()
    {
        SetStatic(typeof(AspectRatioCorrection), "ASPECT_RATIO", 0f);
        Screen.width = 1280;
        Screen.height = 800;
        Title();
        SetStatic(typeof(AspectRatioCorrection), "ASPECT_RATIO", 0f);
        GameObject background = GameObject.Find("Background");
        // The expected scale is the 4:3 ratio over the wider one: (1024/768)/(1280/800) =
        // 1.333/1.6 ≈ 0.8333, checked to three decimals.
        Assert.Equal(0.8333f, background.transform.localScale.x, 3);
        Assert.Equal("Title High", background.GetComponent<GUITexture>().texture.name);
        // With the high-res art chosen, the handler holds no low-res art.
        Assert.Null(background.GetComponent<ArtResolutionHandler>().lowResArt);
    }

    [Fact]
    public void Sidebars_ArePinnedToTheNearestEdge()
    {
        Gameplay();
        Assert.Equal(0.125f, GameObject.Find("Sidebar Left").transform.position.x, 4);
        Assert.Equal(0.875f, GameObject.Find("Sidebar Right").transform.position.x, 4);
    }

    [Fact]
    public void SlideShow_ShowsEachSlideForItsDelay_AndWraps()
    {
        Title();
        Material slide = GameObject.Find("Slide Show").GetComponent<Projector>().material;
        Levels.Run(Levels.FRAME);
        Assert.Equal("Slide 1", slide.GetTexture("_ShadowTex").name);
        foreach (string next in new[] { "Slide 2", "Slide 3", "Slide 1" })
        {
            // Each 2.1-second step passes one slide's delay, and after Slide 3 the show wraps to
            // Slide 1.
            Levels.Run(2.1f);
            Assert.Equal(next, slide.GetTexture("_ShadowTex").name);
        }
    }

    [Fact]
    public void TextPanel_DrawsItsTextInTheScrollView()
    {
        GameObject panel = new GameObject("Text Panel");
        panel.AddComponent<GUITestScript>();
        Title();
        Object.Instantiate(panel);
        Levels.Run(Levels.FRAME);
        // After one frame the drawn labels must be the rules text once and nothing else.
        Assert.Equal(new[] { GUITestScript.RULES_TEXT }, GUI.labels);
    }
}
