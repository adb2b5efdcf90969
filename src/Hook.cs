/*
 * Drives a grappling claw on the submarine: while the part is activated the claw slides out along
 * its local up axis, and when released it slides back, turning any grabbed collectibles into
 * points once fully retracted. HookClaw passes the claw's collisions into OnClawCollisionEnter and
 * OnClawCollisionStay. An Obstacle-layer hit while extended freezes the detached claw and adds a
 * SpringJoint2D on the PlayerControl object that pulls toward it. Update removes that joint once
 * the anchor comes within SpringUnhookDistance and restores the claw under this part. colliding is
 * set by collision stays and cleared each FixedUpdate, halting extension while the claw presses on
 * something.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hook : SubmarinePart
{
    //onready vars
    public float ExtendSpeed;
    public float RetractSpeed;
    public float MaxExtension;
    public AnimationCurve ExtensionCurve;
    public float SpringFrequency;
    public float SpringUnhookDistance;
    public GameObject ClawObject;
    public AudioSource GrapplingFX;

    //state vars
    private Vector3 leftClawEulerAngles, rightClawEulerAngles;
    /// <summary>
    /// Rest pose of the claw, restored when a grapple ends.
    /// </summary>
    private Vector3 clawStartingPosition, clawStartingAngles;
    /// <summary>
    /// Kept between 0 and MaxExtension; 0 means fully retracted, which is the test isExtended uses.
    /// </summary>
    private float currentExtension;
    private bool buttonHeld;
    private List<SpriteRenderer> objectsToColor = new List<SpriteRenderer>();

    //Claw Stuff
    private bool ClawGrappled;
    private SpringJoint2D clawJoint;
    public Transform LeftClawPart, RightClawPart;
    public float ClawOpenAngle;
    private bool colliding;

    //grab stuff
    List<Collectible> collectiblesInClaw = new List<Collectible>();

    public void Awake()
    {
        //the state is possibly stored instead of the script, so all of the per-instance data is handled in Awake and Start
        //This is because of a bug, where the variable values become shared across all instances, when they should be uninitialized
        //by being instantiated from a prefab in the middle of a scene during runtime
        objectsToColor.Add(transform.GetChild(0).GetComponent<SpriteRenderer>());
        objectsToColor.Add(LeftClawPart.GetComponent<SpriteRenderer>());
        objectsToColor.Add(RightClawPart.GetComponent<SpriteRenderer>());
    }

    public void Start()
    {
        clawStartingPosition = ClawObject.transform.localPosition;
        clawStartingAngles = ClawObject.transform.localEulerAngles;
        leftClawEulerAngles = LeftClawPart.transform.localEulerAngles;
        rightClawEulerAngles = RightClawPart.transform.localEulerAngles;
    }

    public override void Activate(bool active)
    {
        buttonHeld = active;
    }

    private void Update()
    {
        if (!ClawGrappled)
        {
            // Extension grows only while held and unobstructed; otherwise it shrinks, so a blocked
            // claw retracts even with the button down.
            if (buttonHeld && !colliding)
                currentExtension += ExtendSpeed * Time.deltaTime;
            else
                currentExtension -= RetractSpeed * Time.deltaTime;

            // A retracted, released claw goes below zero every frame, so OnCollect runs each such
            // frame; with no collectibles held it adds nothing.
            if (currentExtension < 0)
            {
                currentExtension = 0;
                OnCollect();
            }
            else if (currentExtension > MaxExtension)
                currentExtension = MaxExtension;

            // Example: MaxExtension 4, currentExtension 2 gives curve input 0.5; if the curve
            // returns 0.25 the claw sits 1 unit above its start.
            ClawObject.transform.localPosition = clawStartingPosition + Vector3.up * MaxExtension * ExtensionCurve.Evaluate(currentExtension / MaxExtension);
        }
        else //liberate from spring joint
        {
            clawJoint.anchor = transform.localPosition;
            // The joint's connected anchor, in claw-local space, is taken to world space and
            // compared with the joint object's position.
            Vector2 a = ClawObject.transform.TransformPoint(clawJoint.connectedAnchor);
            Vector2 b = clawJoint.transform.position;
            if (Vector2.Distance(a, b) < SpringUnhookDistance)
            {
                // Unity defers component destruction to the end of the frame, so
                // clawJoint.connectedBody is still readable below.
                Destroy(clawJoint);
                var r = ClawObject.GetComponent<Rigidbody2D>();
                r.constraints = RigidbodyConstraints2D.FreezeRotation;
                ClawObject.transform.parent = transform;
                ClawObject.transform.localPosition = clawStartingPosition;
                ClawObject.transform.localEulerAngles = clawStartingAngles;
                ClawGrappled = false;
                currentExtension = 0;
                clawJoint.connectedBody.isKinematic = true;
            }
        }

        // SubmarinePart.RotatePart skips lerped rotation while the claw is grappled.
        IsTurnable = !ClawGrappled;

        Vector3 toRotateTowardsLeft, toRotateTowardsRight;
        // When isOpen() is false the halves aim for their rest angles spread by plus and minus
        // ClawOpenAngle; when true they aim for the rest angles.
        if (!isOpen())
        {
            toRotateTowardsLeft = leftClawEulerAngles + new Vector3(0, 0, ClawOpenAngle);
            toRotateTowardsRight = rightClawEulerAngles + new Vector3(0, 0, -ClawOpenAngle);
        }
        else
        {
            toRotateTowardsLeft = leftClawEulerAngles;
            toRotateTowardsRight = rightClawEulerAngles;
        }
        // Lerp clamps t at 1, so at frame times of 0.05 s or more the halves reach their target in
        // one step.
        LeftClawPart.localEulerAngles = Vector3.Lerp(LeftClawPart.localEulerAngles, toRotateTowardsLeft, Time.deltaTime * 20);
        RightClawPart.localEulerAngles = Vector3.Lerp(RightClawPart.localEulerAngles, toRotateTowardsRight, Time.deltaTime * 20);
    }

    public void FixedUpdate()
    {
        // Collision stay callbacks run in the physics step after this, so colliding reflects only
        // the latest step.
        colliding = false;
    }

    public void OnClawCollisionEnter(Collision2D collision)
    {
        if (isExtended() && !ClawGrappled && collision.gameObject.layer == LayerMask.NameToLayer("Obstacle"))
        {
            ClawGrappled = true;
            var r = ClawObject.GetComponent<Rigidbody2D>();
            // Freezing the claw makes it a fixed point for the spring to pull toward.
            r.constraints = RigidbodyConstraints2D.FreezeAll;
            // worldPositionStays keeps the claw where it hit after detaching.
            ClawObject.transform.SetParent(null, true);
            var s = Singleton<PlayerControl>.instance.gameObject.AddComponent<SpringJoint2D>();
            // Auto-configuration is off so the anchor and 0.1 distance set here are what the joint
            // uses.
            s.autoConfigureConnectedAnchor = false;
            s.autoConfigureDistance = false;
            s.anchor = transform.localPosition;
            s.connectedBody = r;
            s.frequency = SpringFrequency;
            s.distance = 0.1f;
            clawJoint = s;
            if (GrapplingFX)
                GrapplingFX.Play();
        }
    }

    public void OnClawCollisionStay(Collision2D collision)
    {
        colliding = true;
    }

    public void OnCollectibleGrab(Collectible c)
    {
        if (isExtended() && !ClawGrappled)
        {
            // Physics is switched off so the item rides with the claw instead of colliding.
            c.gameObject.GetComponent<Collider2D>().enabled = false;
            c.gameObject.GetComponent<Rigidbody2D>().simulated = false;
            c.transform.SetParent(ClawObject.transform, true);
            c.transform.localPosition = Vector3.zero;
            collectiblesInClaw.Add(c);
        }
    }


    private void OnCollect()
    {
        // Slot 0 sums player ONE, slot 1 player TWO, and slot 2 every other affiliation, credited
        // to player THREE.
        int[] points = new int[3];
        foreach (Collectible c in collectiblesInClaw)
        {
            // Only the first affiliation decides who is credited.
            PlayerControl.Player affiliation = c.GetAffiliation()[0];
            if (affiliation == PlayerControl.Player.ONE)
            {
                points[0] += c.pointValue;
            }
            else if (affiliation == PlayerControl.Player.TWO)
            {
                points[1] += c.pointValue;
            }
            else
            {
                points[2] += c.pointValue;
            }
            Destroy(c.gameObject);
        }

        if (points[0] > 0)
            Singleton<SessionInfo>.instance.AddPoints(PlayerControl.Player.ONE, points[0], transform.position);

        if (points[1] > 0)
            Singleton<SessionInfo>.instance.AddPoints(PlayerControl.Player.TWO, points[1], transform.position);

        if (points[2] > 0)
            Singleton<SessionInfo>.instance.AddPoints(PlayerControl.Player.THREE, points[2], transform.position);

        // Cleared so destroyed items are not counted again on the next retraction.
        collectiblesInClaw.Clear();
    }

    private bool isExtended()
    {
        return currentExtension > 0;
    }

    private bool isOpen()
    {
        // && binds tighter than ||, so this is (!buttonHeld && isExtended()) || ClawGrappled.
        return !buttonHeld && isExtended() || ClawGrappled;
    }

    public override void ColorSprites(Color color)
    {
        foreach (SpriteRenderer spriteRenderer in objectsToColor)
            spriteRenderer.color = color;
    }
}
