/*
 * On the web player, when CreationaryMain.onKewlbox is false, moves the videos button into this
 * button's place and centres the send button between the play-again and videos buttons. It then
 * destroys this button.
 */
using UnityEngine;

public class CreationaryCTAFacebookButton : MonoBehaviour 
{
    public GameObject btnPlayAgain;
    public GameObject btnSendToAFriend;
    public GameObject btnLegoVideos;

    void Start()
    {
        if (Application.isWebPlayer && !CreationaryMain.onKewlbox)
        {
            btnLegoVideos.transform.position = transform.position;

            Vector3 halfway = Vector3.Lerp(btnPlayAgain.transform.position, btnLegoVideos.transform.position, 0.5f);
            btnSendToAFriend.transform.position = halfway;

            Destroy(gameObject);
        }
    }
}
