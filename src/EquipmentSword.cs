/*
 * A sword that, on each Attack, enables a damage trigger for colDur seconds while playing a swing
 * sound. Trigger events come through a PhysicsProxy. Each IHittable is damaged at most once per
 * swing, using the owner's melee damage formula.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentSword : Equipment
{
    public float damage = 1;
    public float colDur = 0.35f;

    [Header("Physics")]
    [SerializeField] private Collider dmgCol;
    [SerializeField] private PhysicsProxy physProxy;

    [Header("Sounds")]
    [SerializeField] private GameSound swingSound;

    private Coroutine attackCR;

    private void Awake()
    {
        // The proxy forwards its trigger-enter events to this object's handler.
        physProxy.OnTriggerEnterA = OnTriggerEnter;
    }

    private void OnDestroy()
    {
        // Destroys the proxy's GameObject together with the sword.
        Destroy(physProxy.gameObject);
    }

    public override void Init()
    {
        physProxy.character = ownerChar;
    }

    private HashSet<IHittable> hitted = new HashSet<IHittable>();

    public override void Attack()
    {
        // Clearing the set starts a fresh swing. Stopping the old coroutine keeps it from
        // switching the collider off partway through the new swing.
        hitted.Clear();
        if (attackCR != null)
        {
            StopCoroutine(attackCR);
        }
        attackCR = StartCoroutine(AttackIE());
    }

    private IEnumerator AttackIE()
    {
        swingSound.Play();
        dmgCol.enabled = true;
        yield return new WaitForSeconds(colDur);
        dmgCol.enabled = false;
        attackCR = null;
    }

    private static IHittable hittable;
    private void OnTriggerEnter(Collider other)
    {
        // The owner's own collider is skipped so the wielder never hits itself.
        if (other == ownerCol) return;
        hittable = other.GetComponent<IHittable>();
        if (hittable != null)
        {
            if (hitted.Contains(hittable)) return;
            // Damage is scaled by the owner's strength through GetMeeleDamage.
            hittable.Hit(ownerStats.GetMeeleDamage(damage));
            hitted.Add(hittable);
        }
    }
}
