/*
 * Base for submarine parts: subclasses supply Activate and ColorSprites, while this class rotates
 * the part about z and records the controlling player, tinting the part with that player's color.
 */
using UnityEngine;


public abstract class SubmarinePart : MonoBehaviour
{
    //onready vars
    public SubmarinePart.Type PartType;
    public float TurnSpeed;
    public Rigidbody2D SubmarineRigidbody;

    //state vars
    protected PlayerControl.Player ControllingPlayer;


    public abstract void Activate(bool active);
    public abstract void ColorSprites(Color color);
    /// <summary>
    /// Subclasses clear this to block lerped rotation; the non-lerped RotatePart path ignores it.
    /// </summary>
    protected bool IsTurnable = true;

    public void RotatePart(float angle)
    {
        if (IsTurnable)
        {
            var currentRotation = transform.eulerAngles;
            // LerpAngle takes the short way across 0/360; with deltaTime 0.02 and TurnSpeed 5 the
            // part covers a tenth of the remaining angle this frame.
            transform.eulerAngles = new Vector3(currentRotation.x, currentRotation.y, Mathf.LerpAngle(currentRotation.z, angle, Time.deltaTime * TurnSpeed));
        }
    }

    public void RotatePart(float angle, bool lerp)
    {
        if (lerp)
        {
            RotatePart(angle);
        }
        else
        {
            var currentRotation = transform.eulerAngles;
            transform.eulerAngles = new Vector3(currentRotation.x, currentRotation.y, angle);
        }
    }

    public void SetControllingPlayer(PlayerControl.Player player)
    {
        ControllingPlayer = player;
        // The player enum value indexes playerColors.
        ColorSprites(Singleton<PlayerControl>.instance.playerColors[(int)player]);
    }

    public PlayerControl.Player GetControllingPlayer()
    {
        return ControllingPlayer;
    }

    public enum Type
    {
        GUN, HOOK, PROPELLER
    }
}
