/*
 * Plays the die's collision sound at a slightly random pitch when music is on.
 */
using UnityEngine;

public class CreationaryDie : MonoBehaviour 
{
    void OnCollisionEnter()
    {
        if (CreationaryMain.musicOn)
        {
            audio.pitch = Random.Range(0.85f,1.15f);
            audio.Play();
        }
    }
}
