/*
 * Flashes every child sprite red and fades it back to white when a hit is played. Renderers are
 * gathered once in Awake. Each PlayHit starts a coroutine that recolours them over a frame count
 * set by the data asset.
 */
using System.Collections;
using UnityEngine;

public class HitAnimator : MonoBehaviour
{
    private static Color whiteColor = Color.white;
    private readonly Color hitColor = Color.red;

    private SpriteRenderer[] sr; 
    [SerializeField]
    private HitAnimatorData data;
    private static Color colBuf;

    private void Awake()
    {
        sr = GetComponentsInChildren<SpriteRenderer>();
    }

    public void PlayHit()
    {
        StartCoroutine(PlayHitIE());
    }

    private IEnumerator PlayHitIE()
    {
        for (int frame = 0; frame < data.totalFrames; frame++)
        {
            // Example with 8 frames: frame 0 is pure red, frame 4 is halfway, and frame 7 is seven
            // eighths of the way to white. The loop below then sets exact white.
            colBuf = Color.Lerp(hitColor, whiteColor, (float)frame / data.totalFrames);

            for (int i = 0; i < sr.Length; i++)
            {
                // Renderers destroyed after Awake are skipped.
                if (sr[i] == null)
                {
                    continue;
                }

                sr[i].color = colBuf;
            }
            yield return null;
        }

        // With totalFrames 0 the fade is skipped and only this reset runs.
        for (int i = 0; i < sr.Length; i++)
        {
            if (sr[i] == null)
            {
                continue;
            }

            sr[i].color = whiteColor;
        }
    }
}
