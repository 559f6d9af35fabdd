/*
 * Dispatches menu button clicks by GameObject name: it opens a rules, about or puzzles screen,
 * starts a new game, opens share or video pages in the browser, or closes the menu. While a
 * spawned sub-screen still exists, every click is ignored. Once that screen is destroyed, the
 * reference tests false and clicks work again. Closing clears the menu-displayed flag and destroys
 * the menu's own GameObject.
 */
using UnityEngine;

public class CreationaryMenuController : MonoBehaviour {

    public const string BUTTON_NAME_RETURN = "Button - Return";

    public const string BUTTON_NAME_RULES = "Button - Rules";
    public const string BUTTON_NAME_NEW_GAME = "Button - New Game";
    public const string BUTTON_NAME_ABOUT = "Button - About";
    public const string BUTTON_NAME_SHARE_ON_FB = "Button - Share";
    public const string BUTTON_NAME_PUZZLES = "Button - Puzzles";
    public const string BUTTON_NAME_VIDEOS = "Button - Videos";

    /// <summary>
    /// Holds the instantiated sub-screen; Unity's overloaded bool test makes a destroyed object
    /// count as absent.
    /// </summary>
    Object mActiveSubMenu;

    public const string FACEBOOK_URL = "http://www.facebook.com/sharer.php";
    public const string YOUTUBE_URL = "http://www.youtube.com/boardgamevideos";

    protected string mShareMessage = "LEGO Creationary";
    protected string mShareURL = "http://boardgames.example/games/";

    /// <summary>
    /// Names must match the button GameObject names exactly; an unknown name does nothing.
    /// </summary>
    public void onButtonClick( string _name )
    {
        if( mActiveSubMenu )
        {
            return;
        }

        if( _name == BUTTON_NAME_PUZZLES )
        {
            onClickPuzzles();
        }
        else if( _name == BUTTON_NAME_RULES )
        {
            onClickRules();
        }
        else if( _name == BUTTON_NAME_NEW_GAME )
        {
            onClickNewGame();
        }
        else if( _name == BUTTON_NAME_ABOUT )
        {
            onClickAbout();
        }
        else if( _name == BUTTON_NAME_RETURN )
        {
            onClickReturn();
        }
        else if( _name == BUTTON_NAME_SHARE_ON_FB )
        {
            onClickShareOnFacebook();
        }
        else if( _name == BUTTON_NAME_VIDEOS )
        {
            onClickVideos();
        }
    }

    void onClickRules()
    {
        mActiveSubMenu = Instantiate( CreationaryMain.rulesScreen );
    }

    void onClickAbout()
    {
        mActiveSubMenu = Instantiate( CreationaryMain.aboutScreen );
    }

    void onClickShareOnFacebook()
    {
        // Both values are URL-escaped so spaces and symbols survive as query parameters.
        string path = FACEBOOK_URL + "?u=" + WWW.EscapeURL( mShareURL ) + "&t=" + WWW.EscapeURL( mShareMessage );
        Application.OpenURL( path );
    }

    void onClickNewGame()
    {
        // Puzzles are set up and the score is reset before the level load, so the new round starts
        // from puzzle 0 on easy.
        CreationaryMain.SetupPuzzles();

        CreationaryMain.CurrentPuzzle = 0;
        CreationaryMain.CurrentDifficulty = CreationaryModel.DIFFICULTY_EASY;

        CreationaryGameController.ResetScore();

        KBPings.GetInstance().StartGameRound();

        Application.LoadLevel( "DieRoll" );

        // Also closes the menu, so its displayed flag is cleared for the new scene.
        onClickReturn();
    }

    void onClickVideos()
    {
        Application.OpenURL( YOUTUBE_URL );
    }

    void onClickPuzzles()
    {
        mActiveSubMenu = Instantiate( CreationaryMain.puzzleScreen );
    }

    void onClickReturn()
    {
        CreationaryGameMenuButton.menuDisplayed = false;
        Destroy( gameObject );
    }
}
