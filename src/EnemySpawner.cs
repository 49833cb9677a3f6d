/*
 * Spawns one enemyPrefab in Awake at the point sorter.To3D gives for height and this transform,
 * with no rotation.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public EnemyCharacter enemyPrefab;
    public Y2DSorterData sorter;
    public float height = 0;

    public void Awake()
    {
        Instantiate(enemyPrefab, sorter.To3D(height, transform), Quaternion.identity);
    }
}
