/*
 * Runs an enemy that waits for a Player to enter its detection trigger, shows a notice effect, and
 * one second later starts chasing that target through its Rigidbody. Two coroutines started in
 * Awake share the canAttack flag: the fixed-step chase loop sets it when the enemy is in range,
 * and the per-frame attack loop uses it to swing the weapon once per second. FixedUpdate drives
 * the Animator and facing from velocity. Hit passes damage to EntityStats, and when stats report
 * death the enemy disables its physics and destroys its weapon.
 */
using System.Collections;
using UnityEngine;

public class EnemyCharacter : MonoBehaviour, IHittable, ICharacter
{
    [SerializeField] private Transform target;

    [SerializeField] private float acc = 10;
    [SerializeField] private float maxSpeed = 2;
    [SerializeField] private float distanceToTarget = 1;

    [SerializeField] private Rigidbody body;
    [SerializeField] private Animator animator;

    [SerializeField] private Transform gfxTransf;
    [SerializeField] private HitAnimator hitAnimator;

    [Header("Physics")]
    [SerializeField] private Collider col;
    [SerializeField] private PhysicsProxy detectionProxy;

    [Header("Sounds")]
    [SerializeField] private GameSound hitSound;
    [SerializeField] private GameSound deathSound;
    [SerializeField] private GameSound detectSound;

    [SerializeField] private Vector3 leftRotation = new Vector3(0, 180, 0);
    [SerializeField] private Vector3 rightRotation = new Vector3(0, 0, 0);

    [SerializeField] private Equipment weaponPrefab;
    [SerializeField] private Transform weaponHand;
    [SerializeField] private Equipment weapon;

    private EntityStats stats;
    [SerializeField] private EntityStatsData statsData;

    [Header("Settings")]
    [SerializeField] private Transform _transfGFX;
    [SerializeField] private Transform _transfPhys;

    [Header("Effects")]
    [SerializeField] private GameObject noticeEffect;
    [SerializeField] private GameObject deathEffect;

    bool isDead = false;
    bool _isMoving = false;
    bool canAttack = false;

    private void Awake()
    {
        // Stats must exist before the weapon is set up, because the weapon receives this object as
        // ownerStats.
        stats = new EntityStats(statsData);
        // The detection zone's trigger events arrive through its proxy.
        detectionProxy.OnTriggerEnterA = OnTargetEnter;

        if (weaponPrefab != null)
        {
            // Any weapon assigned in the Inspector is replaced by this instance. The owner fields
            // are set before Init, which reads ownerChar.
            weapon = Instantiate(weaponPrefab, weaponHand);
            weapon.ownerChar = this;
            weapon.ownerStats = stats;
            weapon.ownerCol = col;
            weapon.Init();
        }

        // This coroutine also starts AttackIE, so both loops run from Awake until isDead is set.
        StartCoroutine(FollowTargetIE());
    }

    private bool isMoving
    {
        get
        {
            return _isMoving;
        }

        set
        {
            // The Animator is only written when the value actually changes.
            if (_isMoving == value) return;
            _isMoving = value;
            animator.SetBool("IsMoving", _isMoving);
        }
    }

    public Transform transfPhys
    {
        get
        {
            return _transfPhys;
        }
    }

    public Transform transfGFX
    {
        get
        {
            return _transfGFX;
        }
    }

    /// <summary>
    /// Scratch values reused within a single step. The static ones are shared by every enemy and
    /// carry no meaning from one call to the next.
    /// </summary>
    private static Vector3 vecBuf;
    private float distBuf;
    private float magBuf;
    private float speedBuf;
    private static Player playerBuf;

    public void Update()
    {
        stats.Update(Time.deltaTime);
    }

    #region Player detecting
    IEnumerator OnDetectTargetIE(Transform target)
    {
        Instantiate(noticeEffect, _transfGFX.position + Vector3.up * 1.5f, Quaternion.identity);
        // The target is assigned only after this delay, so the enemy neither moves nor attacks
        // while the notice effect plays.
        yield return new WaitForSeconds(1);
        this.target = target;
    }

    public void OnTargetEnter(Collider col)
    {
        // While a detection delay is running, target is still null, so another Player entry during
        // that second starts a second detection.
        if (target != null) return;

        // This is an assignment inside the condition, which is true when the collider carries a
        // Player component.
        if (playerBuf = col.GetComponent<Player>())
            OnDetectTarget(playerBuf.transform);
    }

    public void OnDetectTarget(Transform target)
    {
        if (detectSound != null) detectSound.Play();
        RotateToDirection(target.position - transfPhys.position);
        StartCoroutine(OnDetectTargetIE(target));
    }
    #endregion

    public void FixedUpdate()
    {
        UpdateAnimator();
    }

    private IEnumerator FollowTargetIE()
    {
        StartCoroutine(AttackIE());
        var wffu = new WaitForFixedUpdate();
        while (!isDead)
        {
            if (target == null)
            {
                yield return wffu;
                continue;
            }

            vecBuf = target.position - body.position;
            // Depth is weighted four times. The test compares a squared length with
            // distanceToTarget, so, for example, x = 1 and z = 0.5 give 1 + 4 = 5, which is more
            // than 1, and the enemy keeps closing in.
            vecBuf.z *= 4;
            distBuf = vecBuf.sqrMagnitude;
            if (distBuf > distanceToTarget)
            {
                canAttack = false;

                vecBuf.Normalize();
                body.velocity += vecBuf * acc * Time.fixedDeltaTime;

                speedBuf = maxSpeed * maxSpeed;
                if ((magBuf = body.velocity.sqrMagnitude) > speedBuf)
                {
                    // Rescales velocity to exactly maxSpeed: with maxSpeed 2 and a current speed
                    // of 3 (squared 9), velocity is multiplied by 2/3.
                    body.velocity *= maxSpeed / Mathf.Sqrt(magBuf);
                }
            }
            else
            {
                canAttack = true;
                // Halving the velocity on every fixed step brakes the enemy quickly while it is in
                // range.
                body.velocity *= 0.5f;
            }

            yield return wffu;
        }
    }

    private IEnumerator AttackIE()
    {
        float timer = 0;
        // The first attack comes after one full second in range. Leaving range resets the timer,
        // so stepping in and out quickly never attacks.
        float attackTime = 1;
        while (!isDead)
        {
            if (target == null)
            {
                yield return null;
                continue;
            }

            if (canAttack)
            {
                timer += Time.deltaTime;
                if (timer >= attackTime)
                {
                    timer -= attackTime;
                    Attack();
                }
            }
            else
            {
                timer = 0;
            }

            yield return null;
        }
    }

    private void UpdateAnimator()
    {
        vecBuf = body.velocity;

        // The squared-speed threshold of 0.1 means about 0.32 units per second.
        isMoving = vecBuf.sqrMagnitude > 0.1f;

        RotateToDirection(vecBuf);
    }

    private void RotateToDirection(Vector3 dir)
    {
        // The small dead zone keeps the current facing when horizontal movement is near zero.
        if (dir.x < -0.01f)
        {
            gfxTransf.eulerAngles = leftRotation;
        }
        else if (dir.x > 0.01f)
        {
            gfxTransf.eulerAngles = rightRotation;
        }
    }

    #region Attack
    private void Attack()
    {
        if (weapon != null)
        {
            weapon.Attack();

            animator.SetInteger("AttackMode", 0);
            animator.SetTrigger("Attack");
        }
    }
    #endregion
    
    #region Hurt/Die
    public void Hit(float damage)
    {
        if (isDead) return;

        hitAnimator.PlayHit();
        hitSound.Play();

        stats.Hurt(damage);

        if (stats.isDead)
        {
            // Setting isDead also ends both coroutines at their next loop check.
            isDead = true;
            OnDeath();
        }
    }

    private void OnDeath()
    {
        if (deathSound != null) deathSound.Play();

        animator.SetBool("IsDead", isDead);
        Instantiate(deathEffect, _transfGFX.position + Vector3.up * 1.5f, Quaternion.identity);

        // Turning off the collider and making the body kinematic removes the corpse from further
        // physics and hits.
        col.enabled = false;
        body.isKinematic = true;

        // Destroying the sword also destroys its physics proxy, through the sword's OnDestroy.
        if (weapon != null) Destroy(weapon.gameObject);

        SpawnLoot();
    }

    private void SpawnLoot()
    {
    }
    #endregion
}
