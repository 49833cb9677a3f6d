using UnityEngine;

/// <summary>
/// Lower on screen is drawn in front.
/// </summary>
[CreateAssetMenu(fileName = "SSD", menuName = "Sprite Sorter Data", order = 1)]
public class SpriteSorterData : ScriptableObject
{
    /// <summary>
    /// Sorting orders that one unit of screen height is worth.
    /// </summary>
    public float ordersPerUnit = 100;

    public int GetOrder(Transform target)
    {
        return (int)(-target.position.y * ordersPerUnit);
    }
}
