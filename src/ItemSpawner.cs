/*
 * Spawns one itemPrefab in Awake at the point sorter.To3D gives for height and this transform,
 * with no rotation.
 */
using UnityEngine;

public class ItemSpawner : MonoBehaviour
{
    public GameObject itemPrefab;
    public Y2DSorterData sorter;
    public float height = 0;

    public void Awake()
    {
        Instantiate(itemPrefab, sorter.To3D(height, transform), Quaternion.identity);
    }
}
