using System;
using UnityEngine;

/// <summary>
/// Hands the trigger events of its collider on, and keeps a part held in the graphics at the matching
/// place in the physics world.
/// </summary>
public class PhysicsProxy : MonoBehaviour
{
    public Action<Collider> OnTriggerEnterA;
    public ICharacter character;

    private void FixedUpdate()
    {
        // Without a character it stays where it is.
        if (character == null) return;

        // Where the parent would be if the graphics stood at the physics body.
        transform.position = character.transfPhys.position + (transform.parent.position - character.transfGFX.position);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (OnTriggerEnterA != null) OnTriggerEnterA(other);
    }
}
