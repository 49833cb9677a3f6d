/*
 * Turns the object to face the direction of horizontal input and passes the input's magnitude to
 * the Animator's "Forward" parameter. Zero input keeps the last facing.
 */
using UnityEngine;

public class CharacterMotion : MonoBehaviour
{
    private Animator animator;

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        var hor = Input.GetAxis("Horizontal");
        var angles = transform.localEulerAngles;

        if (hor < 0)
            angles.y = 180;
        else if (hor > 0)
            angles.y = 0;

        transform.localRotation = Quaternion.Euler(angles);
        animator.SetFloat("Forward", Mathf.Abs(hor));
    }
}
