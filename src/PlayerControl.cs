using UnityEngine;

/// <summary>
/// The submarine itself: hands each player one part, then passes on that player's button and
/// stick every frame.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class PlayerControl : Singleton<PlayerControl>
{
    //onready vars
    public Color[] playerColors;
    public SubmarinePart[] parts;

    public void Start()
    {
        for (int i = 0; i < parts.Length; i++)
            parts[i].SetControllingPlayer((Player)i);
    }

    private void Update()
    {
        for (int i = 0; i < parts.Length; i++)
        {
            int n = i + 1;
            parts[i].Activate(Input.GetButton("Fire" + n));
            // Turns the part so that its up points along the stick.
            float horizontal = Input.GetAxis("Horizontal" + n), vertical = Input.GetAxis("Vertical" + n);
            if (horizontal != 0 || vertical != 0)
                parts[i].RotatePart(Mathf.Atan2(-horizontal, vertical) * Mathf.Rad2Deg);
        }
    }

    public enum Player
    {
        ONE, TWO, THREE
    }
}
