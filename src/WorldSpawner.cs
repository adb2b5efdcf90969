/*
 * Streams a horizontally tiled world around the player: each frame it finds the sector under the
 * PlayerControl object's x position, builds missing sectors within activeSectorMaxDistance and
 * destroys those beyond deleteSectorsAtDistance. Each sector gets its own parent under this object
 * holding random obstacles, clouds and optionally two background tiles. generatedSectors and
 * generatedSectorParents are filled together when a sector is built and emptied together on
 * cleanup.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldSpawner : MonoBehaviour
{
    private List<int> generatedSectors;
    private Dictionary<int, GameObject> generatedSectorParents;

    [Header("Per sector items")]
    public GameObject[] obstacles;
    public GameObject[] clouds;
    public GameObject background;

    public Vector2 sectorDimensions = Vector2.one * 10.0f;
    public int activeSectorMaxDistance = 4;
    public int deleteSectorsAtDistance = 6;

    public int obstacleCount = 5;
    public int cloudCount = 8;

    void Update()
    {
        // Sector n is centred on x = n times the width; with width 10, x 14 gives sector 1 and x
        // 16 gives sector 2.
        int sector = Mathf.RoundToInt(Singleton<PlayerControl>.instance.transform.position.x / sectorDimensions.x);
        GenerateSurroundingSectors(sector);
        CleanupFarSectors(sector);
    }


    // Use this for initialization
    void Start()
    {
        generatedSectors = new List<int>();
        generatedSectorParents = new Dictionary<int, GameObject>();
    }

    void GenerateSurroundingSectors(int sectorNumber)
    {
        // With a distance of 4 this covers nine sectors, from sectorNumber minus 4 to plus 4.
        for (int n = sectorNumber - activeSectorMaxDistance; n <= sectorNumber + activeSectorMaxDistance; n++)
        {
            if (!generatedSectors.Contains(n))
            {
                //create a parent under "spawned objects" (this object), and make a per-sector parent under it
                GameObject sectorParent = new GameObject();
                sectorParent.name = "Sector " + n;
                sectorParent.transform.parent = transform;

                // Dictionary.Add throws on a duplicate key; the Contains check above keeps each
                // sector built once.
                generatedSectorParents.Add(n, sectorParent);

                //create obstacles
                for (int i = 0; i < obstacleCount; ++i)
                {
                    Instantiate(obstacles[Random.Range(0, obstacles.Length)], RandomSectorPosition(n), Quaternion.Euler(0, 0, Random.Range(0f, 360f)), sectorParent.transform);
                }

                //create clouds
                for (int i = 0; i < cloudCount; ++i)
                {
                    CollectibleCloud newCloud = Instantiate(clouds[Random.Range(0, clouds.Length)], RandomSectorPosition(n), Quaternion.Euler(0, 0, Random.Range(0f, 360f)), sectorParent.transform).GetComponent<CollectibleCloud>();
                    newCloud.Spawn();
                }

                //create background insteresting things
                if (background != null)
                {
                    GameObject bg1 = Instantiate(background, sectorParent.transform.position, background.transform.rotation, sectorParent.transform);
                    GameObject bg2 = Instantiate(background, sectorParent.transform.position, background.transform.rotation, sectorParent.transform);
                    // The parent sits at the world origin, so these are world x positions ignoring
                    // the spawner's own position; width 10 and n 2 place the tiles at 17.5 and
                    // 22.5, at z 10.
                    bg1.transform.position = new Vector3((n - 0.25f) * sectorDimensions.x, 0, 10);
                    bg1.transform.localScale = new Vector3(sectorDimensions.x, sectorDimensions.y, 1);
                    bg2.transform.position = new Vector3((n + 0.25f) * sectorDimensions.x, 0, 10);
                    bg2.transform.localScale = new Vector3(sectorDimensions.x, sectorDimensions.y, 1);
                }

                generatedSectors.Add(n);
            }
        }
    }

    Vector2 RandomSectorPosition(int sector)
    {
        // x is the spawner's x plus sector times width plus a uniform offset within half a width;
        // width 10, sector 3 and spawner at 0 give x from 25 to 35.
        return transform.position + sector * sectorDimensions.x * Vector3.right + (Random.value - 0.5f) * sectorDimensions.x * Vector3.right + (Random.value - 0.5f) * sectorDimensions.y * Vector3.up;
    }

    void CleanupFarSectors(int sector)
    {
        //find sectors to delete
        List<int> sectors = new List<int>();
        foreach (int n in generatedSectorParents.Keys)
        {
            // Keeping the delete distance above the build distance leaves a band where sectors are
            // neither rebuilt nor deleted, so small moves at the edge do not churn sectors.
            if (Mathf.Abs(n - sector) > deleteSectorsAtDistance)
            {
                sectors.Add(n);
            }
        }

        //delete sectors
        foreach (int n in sectors)
        {
            Destroy(generatedSectorParents[n]);
            generatedSectorParents.Remove(n);
            generatedSectors.Remove(n);
        }
    }


    void OnDrawGizmos()
    {
        Color c = Color.red;
        c.a = 0.3f;
        Gizmos.color = c;
        // Red marks the sector at the spawner's position; yellow marks one sector to each side.
        Gizmos.DrawCube(transform.position, sectorDimensions);

        c = Color.yellow;
        c.a = 0.1f;
        Gizmos.color = c;

        Gizmos.DrawCube(transform.position + sectorDimensions.x * Vector3.left, sectorDimensions);
        Gizmos.DrawCube(transform.position + sectorDimensions.x * Vector3.right, sectorDimensions);
    }
}
