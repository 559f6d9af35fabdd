/*
 * Shows each texture in the slides array on the attached projector in turn, moving to the next one
 * after more than delay seconds and wrapping back to the first.
 */
using System;
using UnityEngine;
    
[Serializable]
public class movieScript : MonoBehaviour
{
    public Texture2D[] slides = null;
    public float delay = 0;
    private float timer = 0;
    private int currentSlide = -1;
    private Projector projector = null;

    public virtual void Start()
    {
        projector = (Projector)GetComponent(typeof(Projector));
        // Starting at delay makes the first slide appear on the second Update.
        timer = delay;
    }

    public virtual void Update()
    {
        if (timer > delay)
        {
            // Starting from -1, the first step gives 0; with 3 slides, 2 wraps to 0.
            currentSlide = (int)Mathf.Repeat(currentSlide + 1, slides.Length);
            projector.material.SetTexture("_ShadowTex", slides[currentSlide]);
            timer = 0;
        }
        timer += Time.deltaTime;
    }
}
