/*
 * Lays the listed sprites end to end and scrolls them as an endless loop, in edit mode as well.
 * Setting position rebuilds the whole layout: it lines the sprites up, shifts them by the position
 * modulo the strip's total width, wraps any that run past either end, and then applies the offset
 * fraction.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SpriteCycle : MonoBehaviour
{
    public List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
    public float position
    {
        get
        {
            return mPosition;
        }
        set
        {
            // Position is divided by the local x scale, so scrolling moves in world units when the
            // object is scaled.
            var scale = transform.localScale.x;
            mPosition = value;

            if (scale > 0)
                mPosition /= scale;

            Vector3 pos = Vector3.zero;

            // Entries that are null or have no sprite take no space and are not moved.
            totalWidth = 0;
            for (int i = 0; i < spriteRenderers.Count; i++)
            {
                var it = spriteRenderers[i];

                if (!it) continue;
                if (!it.sprite) continue;

                it.transform.localPosition = pos;
                pos.x += it.sprite.bounds.size.x;
                totalWidth += it.sprite.bounds.size.x;
            }

            // With two sprites of width 2 (total 4), position 5 gives 1, so they sit at 1 and 3.
            // C# keeps the sign, so position −3 gives −3, and the first sprite wraps from −3 to 1.
            float finalPos = mPosition % totalWidth;
            for (int i = 0; i < spriteRenderers.Count; i++)
            {
                var it = spriteRenderers[i];

                if (!it) continue;
                if (!it.sprite) continue;

                var curPos = it.transform.localPosition + Vector3.right * finalPos;

                if (curPos.x <= -it.sprite.bounds.size.x)
                    curPos.x += totalWidth;
                else if (curPos.x > totalWidth)
                    curPos.x -= totalWidth;

                // offset moves the whole strip left by that fraction of its width.
                curPos.x -= offset * totalWidth;

                it.transform.localPosition = curPos;
            }
        }
    }
    [Range(0, 1)]
    public float offset = 0;

    private float totalWidth = 1;
    private float mPosition = 0;

    private void Awake()
    {
        // Setting position to 0 re-lays the sprites both at startup and after Inspector edits.
        position = 0;
    }

    private void OnValidate()
    {
        position = 0;
    }
}
