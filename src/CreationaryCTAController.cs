using UnityEngine;

/// <summary>
/// The end screen. Play again, videos and Facebook carry the menu's button names; only send to a
/// friend is its own. Showing this screen ends the round that New Game started.
/// </summary>
public class CreationaryCTAController : CreationaryMenuController
{
    public const string BUTTON_NAME_SEND_TO_A_FRIEND = "Button - Send To A Friend";

    void Start()
    {
        KBPings.GetInstance().EndGameRound();
    }

    public new void onButtonClick( string _name )
    {
        if( _name == BUTTON_NAME_SEND_TO_A_FRIEND )
        {
            onClickSendToAFriend();
        }
        else
        {
            base.onButtonClick( _name );
        }
    }

    void onClickSendToAFriend()
    {
        Application.OpenURL( "mailto:?subject=" + WWW.EscapeURL( mShareMessage ) + "&body=" + WWW.EscapeURL( mShareURL ) );
    }
}
