/*
 * Each frame, moves this object to a position the data asset computes from the target: either its
 * 2D mapping, or a 3D one using height. It also places an optional shadow. With oneTimeOnly set,
 * it sorts once in Awake and disables itself, so Update stops.
 */
using UnityEngine;

public class Y2DSorter : MonoBehaviour
{
    [SerializeField]
    private Transform target;
    [SerializeField]
    private Y2DSorterData data;
    [SerializeField]
    private Transform shadowTarget;

    private Transform transf;
    public float height = 0;
    private static Vector3 buf;
    private static float heightBuf;

    private void Awake()
    {
        transf = GetComponent<Transform>();

        if (data.oneTimeOnly)
        {
            Sort();
            enabled = false;
        }
    }

    private void Update()
    {
        Sort();
    }

    private void Sort()
    {
        if (data.to2D) transf.position = data.To2D(target);
        else transf.position = data.To3D(height, target);

        if (shadowTarget != null)
        {
            shadowTarget.position = data.To2DShadow(target);
        }
    }
}
