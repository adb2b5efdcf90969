using UnityEngine;

/// <summary>
/// Worth pointValue to the first of the players it belongs to; a claw that touches it takes it.
/// </summary>
public class Collectible : MonoBehaviour
{
    public int pointValue;
    public PlayerControl.Player[] affiliation;

    public PlayerControl.Player[] GetAffiliation()
    {
        return affiliation;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        HookClaw claw = collision.gameObject.GetComponent<HookClaw>();
        if (claw != null)
            claw.parent.OnCollectibleGrab(this);
    }
}
