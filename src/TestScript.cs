/*
 * A component whose Start and Update do nothing.
 */
using UnityEngine;

public class TestScript : MonoBehaviour
{
    //methods
    private void Start()
    {
    }

    private void Update()
    {

    }
}
