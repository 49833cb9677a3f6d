/*
 * Animates a sprite by flipping frames at a fixed rate and drifts a separate transform toward a
 * new random point on a timer. Each target is drawn within maxDistance of this object's own
 * position and flattened to y = 0. Movement eases out, and the sprite faces left or right
 * depending on which way the new target lies.
 */
using UnityEngine;

public class Butterfly : MonoBehaviour
{
    public Sprite[] frames;

    public float maxDistance = 2;
    public float speed = 0.2f;

    public float nextDistanceTime = 5;
    private float curDistTime = 0;
    
    private Vector3 target;
    private Vector3 lastPos;

    public float animSpeed = 1;

    [SerializeField] private SpriteRenderer sr;
    [SerializeField] private Transform transf;
    /// <summary>
    /// This object's transform is the anchor for new targets, while transf is the one that moves.
    /// </summary>
    private Transform thisTransf;

    [SerializeField] private Vector3 leftRotation = new Vector3(0, 180, 0);
    [SerializeField] private Vector3 rightRotation = new Vector3(0, 0, 0);

    private void Awake()
    {
        thisTransf = transform;
        target = lastPos = transf.position;
    }

    private int curFrame = 0;
    private float time = 0;

    private float ratio = 0;

    private void Update()
    {
        // animSpeed is in frames per second: the accumulator passes 1 once per frame step, and the
        // carried remainder keeps the rate steady. frames must not be empty, because the modulo on
        // the next line would divide by zero.
        time += Time.deltaTime * animSpeed;
        if (time > 1)
        {
            time--;
            curFrame = (curFrame + 1) % frames.Length;
            sr.sprite = frames[curFrame];
        }

        Move();
    }

    private void Move()
    {
        curDistTime += Time.deltaTime;

        if (curDistTime > nextDistanceTime)
        {
            // Subtracting the period keeps the overshoot, so retargeting stays on a steady
            // schedule.
            curDistTime -= nextDistanceTime;

            lastPos = transf.position;
            target = thisTransf.position + Random.insideUnitSphere * maxDistance;
            // World y is forced to 0, so whatever height the anchor has, every target lies on that
            // plane.
            target.y = 0;
            ratio = 0;

            if (target.x < lastPos.x) transf.eulerAngles = leftRotation;
            else transf.eulerAngles = rightRotation;
        }

        transf.position = Vector3.Lerp(lastPos, target, ratio);
        // Ease-out: each step closes a share of the remaining gap, so ratio approaches 1 without
        // passing it; with speed 0.2 and a 0.02 s frame, the first step moves ratio from 0 to
        // 0.004.
        ratio += (1 - ratio) * speed * Time.deltaTime;
    }
}
