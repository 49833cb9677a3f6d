using UnityEngine;

/// <summary>
/// Maps between the physics world (x along the level, y height, z depth) and the 2D screen.
/// </summary>
[CreateAssetMenu(fileName = "Y2D", menuName = "Y2D Sorter Data", order = 1)]
public class Y2DSorterData : ScriptableObject
{
    public bool to2D;
    public bool oneTimeOnly;

    /// <summary>
    /// Depth is drawn as height on screen.
    /// </summary>
    public Vector3 To2D(Transform target)
    {
        var pos = target.position;
        return new Vector3(pos.x, pos.y + pos.z, 0);
    }

    public Vector3 To3D(float height, Transform target)
    {
        var pos = target.position;
        return new Vector3(pos.x, height, pos.y);
    }

    /// <summary>
    /// The ground under the target, drawn without its height.
    /// </summary>
    public Vector3 To2DShadow(Transform target)
    {
        var pos = target.position;
        return new Vector3(pos.x, pos.z, 0);
    }
}
