using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the camera toward the average of the tracked transforms, clamped vertically.
/// </summary>
[RequireComponent(typeof(Camera))]
public class TrackMultiple : MonoBehaviour
{
    public List<Transform> toTrack = new List<Transform>(1);
    public float moveSpeed = 5.0f,
                zoomSpeed = 5.0f,
    zoomOverheadFactor = 0.5f;

    public float mininumY, maximumY;

    private Camera cam;
    private float original_OrthoSize;

    // Use this for initialization
    void Start()
    {
        cam = GetComponent<Camera>();
        original_OrthoSize = cam.orthographicSize;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        //find average position
        Vector2 pos = Vector2.zero;
        int count = 0;
        foreach (Transform t in toTrack)
        {
            if (t == null) continue;
            pos += (Vector2)t.position;
            count++;
        }
        // Destroyed (null) targets are left out of the average; with none left the camera holds.
        pos = count > 0 ? pos / count : (Vector2)transform.position;

        transform.position = Vector3.Lerp(transform.position, new Vector3(pos.x, pos.y, transform.position.z), Time.smoothDeltaTime * moveSpeed);

        //determine greatest distance to a tracked transform in the y and x position
        float diffx = 0.0f, diffy = 0.0f;
        foreach (Transform t in toTrack)
        {
            if (t == null) continue;

            float lx = Mathf.Abs(t.position.x - transform.position.x),
                ly = Mathf.Abs(t.position.y - transform.position.y);
            if (lx > diffx)
            {
                diffx = lx;
            }
            if (ly > diffy)
            {
                diffy = ly;
            }
        }

        // Horizontal spread is converted to ortho-size units via aspect so both axes compare; the
        // result never goes below the starting size; the camera eases toward it.
        float ltarget = diffx / cam.aspect;
        if (ltarget < diffy)
        {
            ltarget = diffy;
        }
        if (ltarget < original_OrthoSize)
        {
            ltarget = original_OrthoSize;
        }
        cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, ltarget, Time.smoothDeltaTime * zoomSpeed);

        cam.transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, mininumY, maximumY), transform.position.z);
    }

}
