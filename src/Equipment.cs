/*
 * Base class for wielded items: the owner sets the collider, stats and character fields, then
 * calls Init. The base Init and Attack do nothing.
 */
using UnityEngine;

public class Equipment : MonoBehaviour
{
    public Collider ownerCol;
    public EntityStats ownerStats;

    public ICharacter ownerChar;

    public virtual void Init()
    {

    }

    public virtual void Attack()
    {

    }
}
