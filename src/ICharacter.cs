using UnityEngine;

/// <summary>
/// A character split into its physics body and its graphics.
/// </summary>
public interface ICharacter
{
    Transform transfPhys { get; }
    Transform transfGFX { get; }
}
