/*
 * Drives the player character. Update reads keyboard input; each physics step then checks for
 * ground, steers the Rigidbody toward a target velocity and turns the graphics left or right.
 * Jump, attack and hit change shared state such as isGrounded, the ground-check timeout and
 * moveVector, which MovementUpdate consumes and clears. Stats tick every frame. On a lethal hit
 * the death event fires and the body stops taking input and physics. Coin and death changes are
 * announced through UnityEvents.
 */
using UnityEngine;
using UnityEngine.Events;

public class Player : MonoBehaviour, IHittable, ICharacter
{
    public Rigidbody body;

    public float jumpPower = 2;
    public float maxSpeed = 2;
    public float acc = 1;

    [SerializeField]
    private Collider col;
    [SerializeField]
    private ParticleSystem jumpParticleSystem;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private HitAnimator hitAnimator;

    private Vector3 moveVector = Vector3.zero;

    public EntityStats stats;
    public EntityStatsData statsData;

    [Header("Sounds")]
    [SerializeField]
    private GameSound jumpSound;
    [SerializeField]
    private GameSound hitSound;

    [Header("Controls")]
    private KeyCode keyRight = KeyCode.D;
    private KeyCode keyLeft = KeyCode.A;
    private KeyCode keyUp = KeyCode.W;
    private KeyCode keyDown = KeyCode.S;
    private KeyCode keyJump = KeyCode.Space;
    private KeyCode keyAttack = KeyCode.Mouse0;
    private KeyCode keyUse = KeyCode.F;

    [Header("Ground cast")]
    private bool isGrounded = true;
    /// <summary>
    /// This is turned off while a jump timeout runs, so the sphere check cannot re-ground the
    /// player early in a jump.
    /// </summary>
    private bool shouldGroundcast = true;
    public Vector3 groundCastOffset = Vector3.zero;
    public float groundCastRadius = 0.1f;
    /// <summary>
    /// Seconds after a jump during which no ground check runs. At 0.5 with a 0.02 s physics step,
    /// that is 25 steps.
    /// </summary>
    public float groundCastTimeoutOnJump = 0.5f;
    private float groundCastTimeoutTime = 0;

    [Header("Equipment")]
    [SerializeField]
    private Equipment weaponPrefab;
    [SerializeField]
    private Transform weaponHand;
    [SerializeField]
    private Equipment weapon;

    [HideInInspector]
    public UnityEvent OnPlayerDeathE;
    [HideInInspector]
    public UnityEvent OnCoinE;

    [Header("Animation")]
    [SerializeField]
    private Vector3 leftRotation = new Vector3(0,180,0);
    [SerializeField]
    private Vector3 rightRotation = new Vector3(0,0,0);

    [Header("Settings")]
    [SerializeField]
    private Transform _transfGFX;
    [SerializeField]
    private Transform _transfPhys;

    private bool isDead = false;

    [Header("Other")]
    public int coins = 0;
    /// <summary>
    /// Holds at most one result, since the ground check only needs to know whether anything
    /// overlaps the sphere.
    /// </summary>
    private Collider[] colBuf = new Collider[1];
    private int colResBuf = 0;

    /// <summary>
    /// The total is updated before the event is raised, because listeners read the new value from
    /// coins.
    /// </summary>
    public void AddCoins(int amount)
    {
        coins += amount;
        OnCoinE.Invoke();
    }

    private void Update()
    {
        InputUpdate();
        // Stats advance with frame time, separately from the physics-step updates.
        stats.Update(Time.deltaTime);
    }

    private void OnDrawGizmos()
    {
        // Draws the ground-check sphere in the editor with the same offset and radius that
        // GroundUpdate uses.
        Gizmos.DrawSphere(transform.position + groundCastOffset, groundCastRadius);
    }

    private void Awake()
    {
        // Stats are built first because the weapon receives this same stats object.
        stats = new EntityStats(statsData);

        if (weaponPrefab != null)
        {
            // A configured prefab replaces any weapon assigned in the inspector. The copy is
            // parented to the hand, and its owner fields are set before Init so Init can use them.
            weapon = Instantiate(weaponPrefab, weaponHand);
            weapon.ownerChar = this;
            weapon.ownerStats = stats;
            weapon.ownerCol = col;
            weapon.Init();
        }
    }

    private void InputUpdate()
    {
        // After death moveVector is no longer refreshed, so input stops affecting movement.
        if (isDead) return;

        // Read afresh each Update, so several Updates per physics step count once. Keys add up, so
        // pressing left and right together cancels to zero.
        moveVector.x = moveVector.z = 0;
        if (Input.GetKey(keyLeft)) moveVector.x--;
        if (Input.GetKey(keyRight)) moveVector.x++;

        if (Input.GetKey(keyUp)) moveVector.z++;
        if (Input.GetKey(keyDown)) moveVector.z--;

        // Jump only adds to moveVector.y. This method never clears y, so the jump waits for the
        // next FixedUpdate, where MovementUpdate applies it.
        if (Input.GetKeyDown(keyJump)) Jump();

        if (Input.GetKeyDown(keyAttack)) Attack();
        if (Input.GetKeyDown(keyUse)) Use();
    }

    /// <summary>
    /// The order matters: ground state is settled before movement, and facing reads the targetVel
    /// that MovementUpdate has just set.
    /// </summary>
    private void FixedUpdate()
    {
        GroundUpdate();
        MovementUpdate();
        AnimationUpdate();
    }

    private void GroundUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so the timeout counts in physics
        // time.
        if (groundCastTimeoutTime > 0)
        {
            shouldGroundcast = false;
            groundCastTimeoutTime -= Time.deltaTime;

            if (groundCastTimeoutTime <= 0)
            {
                shouldGroundcast = true;
            }
        }

        if (shouldGroundcast)
        {
            // Any collider inside the sphere counts as ground. isGrounded is only set true here
            // and only set false by Jump.
            colResBuf = Physics.OverlapSphereNonAlloc(transform.position + groundCastOffset, groundCastRadius, colBuf);
            
            if (colResBuf > 0)
            {
                isGrounded = true;
            }      
        }
    }

    public Transform transfPhys
    {
        get { return _transfPhys; }
    }

    public Transform transfGFX
    {
        get { return _transfGFX; }
    }

    private Vector3 targetVel, currentVel;
    private float speedChange;

    private void MovementUpdate()
    {
        // moveVector includes y, so the step that carries a jump also reports moving.
        animator.SetBool("IsMoving", moveVector.sqrMagnitude > 0.1f);

        // The axes are not normalised. Holding A and W gives x -1 and z 1, so each axis aims at
        // maxSpeed on its own.
        targetVel = moveVector * maxSpeed;
        currentVel = body.velocity;
        speedChange = acc * Time.fixedDeltaTime;

        // Snaps to the target once the gap is within one step. Example: acc 1, step
        // 0.02, target 2, current 0 means 0.02 per step, about 100 steps to full speed.
        if (Mathf.Abs(targetVel.x - currentVel.x) <= speedChange) currentVel.x = targetVel.x;
        else
        {
            if (currentVel.x < targetVel.x) currentVel.x += speedChange;
            else currentVel.x -= speedChange;
        }

        if (Mathf.Abs(targetVel.z - currentVel.z) <= speedChange) currentVel.z = targetVel.z;
        else
        {
            if (currentVel.z < targetVel.z) currentVel.z += speedChange;
            else currentVel.z -= speedChange;
        }

        // Vertical speed is left to physics, except for the jump, which is added in full in one
        // step. Example: jumpPower 2 and maxSpeed 2 add 4 to the current y velocity.
        currentVel.y += targetVel.y;

        body.velocity = currentVel;

        // Clearing here makes a jump apply on one physics step only; x and z are set again by the
        // next InputUpdate.
        moveVector.z = moveVector.y = moveVector.x = 0;
    }

    private void AnimationUpdate()
    {
        // Between -0.02 and 0.02 the facing is kept, so standing still does not flip the graphics.
        if (targetVel.x < -0.02f) transfGFX.eulerAngles = leftRotation;
        else if (targetVel.x > 0.02f) transfGFX.eulerAngles = rightRotation;
    }

    private void Use()
    {

    }

    private void Jump()
    {
        // The player is only grounded after the ground check sees an overlap, so a second press in
        // the air does nothing.
        if (!isGrounded) return;

        moveVector.y += jumpPower;

        isGrounded = false;
        // Starting the timeout stops GroundUpdate from re-grounding the player while still
        // touching the floor at take-off.
        groundCastTimeoutTime = groundCastTimeoutOnJump;

        jumpParticleSystem.Play();
        jumpSound.Play();
    }

    private void Attack()
    {
        // Without a weapon, the attack input is ignored, including its animation.
        if (weapon != null)
        {
            weapon.Attack();
            animator.SetInteger("AttackMode", 0);
            animator.SetTrigger("Attack");
        }
    }

    public void Hit(float damage)
    {
        // Hits are ignored once dead. On the hit that kills, the death event is invoked before
        // isDead is set. The collider is then disabled and the body made kinematic, so physics no
        // longer moves it.
        if (isDead) return;

        hitAnimator.PlayHit();
        stats.Hurt(damage);
        hitSound.Play();

        if (stats.isDead)
        {
            OnPlayerDeathE.Invoke();
            isDead = true;
            animator.SetBool("IsDead", true);
            col.enabled = false;
            body.isKinematic = true;
        }
    }
}
