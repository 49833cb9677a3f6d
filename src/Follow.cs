/*
 * Keeps this object at its target's position plus an offset after other updates each frame, in
 * edit mode as well; with no target it stays where it is.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Follow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;

    private void LateUpdate()
    {
        if (target)
        {
            transform.position = target.position + offset;
        }
    }
}
