/*
 * Passes the claw object's 2D collision enter and stay callbacks to the Hook set in parent.
 */
using UnityEngine;

public class HookClaw : MonoBehaviour
{
    public Hook parent;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        parent.OnClawCollisionEnter(collision);
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        parent.OnClawCollisionStay(collision);
    }
}
