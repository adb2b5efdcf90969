/*
 * A thruster part: each activation call pushes the submarine along its down axis, advances a
 * turning-sprite animation, emits bubbles and keeps its sound playing; deactivation shows the idle
 * sprite, stops bubbles and stops the sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class Propeller : SubmarinePart
{
    //onready vars
    public float Acceleration;
    public List<Sprite> TurningSprites = new List<Sprite>();
    public Sprite IdleSprite;
    public SpriteRenderer spriteRenderer;
    public ParticleSystem BubbleParticleSystem;
    public AudioSource PropellerSound;

    //state vars
    int currentTurningSprite;
    float startEmissionRate;

    public void Start()
    {
        spriteRenderer.sprite = IdleSprite;
        // Starting at the last index makes the first activation wrap to index 0.
        currentTurningSprite = TurningSprites.Count - 1;
        startEmissionRate = BubbleParticleSystem.emissionRate;
        // The configured rate is saved so activation can restore it after bubbles start off.
        BubbleParticleSystem.emissionRate = 0;
    }

    public override void Activate(bool active)
    {
        if (active)
        {
            // Scaling by mass makes the resulting acceleration equal Acceleration whatever the
            // submarine's mass.
            SubmarineRigidbody.AddForce(-transform.up * Acceleration * SubmarineRigidbody.mass);
            currentTurningSprite = (currentTurningSprite + 1) % TurningSprites.Count;
            spriteRenderer.sprite = TurningSprites[currentTurningSprite];
            BubbleParticleSystem.emissionRate = startEmissionRate;
            if(!PropellerSound.isPlaying)
                PropellerSound.Play();
        }
        else
        {
            spriteRenderer.sprite = IdleSprite;
            BubbleParticleSystem.emissionRate = 0;
            if (PropellerSound.isPlaying)
                PropellerSound.Stop();
        }
    }

    public override void ColorSprites(Color color)
    {
        spriteRenderer.color = color;
    }
}
