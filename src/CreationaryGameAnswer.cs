/*
 * Answer button that forwards its release to the game controller. It can show a half-transparent
 * highlight, tinted dark red for a wrong answer.
 */
using UnityEngine;

public class CreationaryGameAnswer : MonoBehaviour
{
    public CreationaryGameController gameController;
    public GUITexture highlight;
    public AudioClip popSound;

    public void Start()
    {
        // Adds the AudioSource that PlayPopSound uses and starts the highlight fully transparent.
        gameObject.AddComponent("AudioSource");
        
        Color temp = highlight.color;
        temp.a = 0f;
        highlight.color = temp;
    }

    public void OnMouseUp()
    {
        gameController.OnSelectAnswer(this);
    }

    public void OnMouseDown()
    {
    }

    public void ShowHighlight(bool _correct)
    {
        Color temp = highlight.color;
        temp.a = 0.5f;
        if (!_correct)
        {
            temp.r = 0.5f;
            temp.g = 0f;
            temp.b = 0f;
        }
        highlight.color = temp;
    }

    public void PlayPopSound()
    {
        if (CreationaryMain.musicOn)
        {
            // A random pitch between 0.5 and 1.5 varies each pop.
            audio.pitch = Random.Range(0.5f, 1.5f);
            audio.PlayOneShot(popSound);
        }
    }
}
