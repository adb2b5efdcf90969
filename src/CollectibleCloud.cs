using UnityEngine;

/// <summary>
/// Scatters count collectibles around itself, as its children, within spread on each axis.
/// </summary>
public class CollectibleCloud : MonoBehaviour
{
    public GameObject collectible;
    public int count = 5;
    public float spread = 2.0f;

    public void Spawn()
    {
        for (int i = 0; i < count; ++i)
        {
            Vector3 offset = new Vector3(Random.Range(-spread, spread), Random.Range(-spread, spread), 0);
            Instantiate(collectible, transform.position + offset, Quaternion.identity, transform);
        }
    }
}
