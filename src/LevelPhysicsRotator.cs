/*
 * Sets this object's rotation to the configured Euler angles once, on Awake.
 */
using UnityEngine;

public class LevelPhysicsRotator : MonoBehaviour
{
    [SerializeField]
    private Vector3 targetAngle = new Vector3(0,0,0);

    void Awake()
    {
        transform.eulerAngles = targetAngle;
    }
}
