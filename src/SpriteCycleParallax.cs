/*
 * Drives the sibling SpriteCycle's scroll from the target's x times factor.x, and sets this
 * object's local y to the target's y times factor.y, in edit mode as well. If no target is
 * assigned, Start uses the main camera when one exists.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteCycle))]
public class SpriteCycleParallax : MonoBehaviour
{
    public Transform target;
    public Vector2 factor;

    private SpriteCycle spriteCycle;

    private void Awake()
    {
        spriteCycle = GetComponent<SpriteCycle>();
    }

    private void Start()
    {
        if (!target)
            if (Camera.main)
                target = Camera.main.transform;
    }

    private void Update()
    {
        if (target)
        {
            if (spriteCycle)
            {
                spriteCycle.position = target.position.x * factor.x;

                var pos = transform.localPosition;
                pos.y = target.position.y * factor.y;

                transform.localPosition = pos;
            }
        }
    }
}
