/*
 * When enabled, starts three independent coroutines: a delayed color fade, a delayed rotation
 * shake, and destruction after deathTime. Each enable restarts all three. If deathTime ends before
 * a fade or shake finishes, that effect is cut off.
 */
using System.Collections;
using UnityEngine;

public class SpriteEffect : MonoBehaviour
{
    public float deathTime = 3;

    [Header("Color")]
    public bool doColor = true;
    public SpriteRenderer sr;
    public float colorDelay = 1f;
    public float colorTime = 2f;
    public Color startColor = Color.clear;
    public Color endColor = Color.white;

    [Header("Shake")]
    public bool doShake = true;
    public float shakeDelay = 2;
    public float shakeStartPower = 4;
    public float shakeEndPower = 0;
    public float shakeDuration = 1;
    public float shakeSpeed = 1;

    private Transform transf;

    private void OnEnable()
    {
        transf = transform;

        if (doColor) StartCoroutine(ColorIE());
        if (doShake) StartCoroutine(ShakeIE());

        StartCoroutine(KillIE());
    }

    public IEnumerator ColorIE()
    {
        float time = 0;
        yield return new WaitForSeconds(colorDelay);
        while (time < colorTime)
        {
            time += Time.deltaTime;
            // The fade starts colorDelay seconds after enabling, and the final color is set
            // exactly once the loop ends.
            sr.color = Color.Lerp(startColor, endColor, time / colorTime);

            yield return null;
        }
        sr.color = endColor;
    }

    /// <summary>
    /// Static scratch vector shared by all instances; it is fully rewritten before each use.
    /// </summary>
    private static Vector3 rotBuf;
    public IEnumerator ShakeIE()
    {
        float time = 0;
        yield return new WaitForSeconds(shakeDelay);
        while (time < shakeDuration)
        {
            time += Time.deltaTime;
            rotBuf.x = 0;
            rotBuf.y = 0;
            // The amplitude falls linearly from start to end power while a cosine oscillates: with
            // start 4, end 0 and duration 1, the swing reaches at most 2 degrees at t = 0.5.
            rotBuf.z = Mathf.Lerp(shakeStartPower, shakeEndPower, time / shakeDuration) * Mathf.Cos(time * shakeSpeed);

            transf.localEulerAngles = rotBuf;

            yield return null;
        }

        // Resets the rotation after shaking so the sprite is left upright.
        transf.localEulerAngles = Vector3.zero;
    }

    public IEnumerator KillIE()
    {
        yield return new WaitForSeconds(deathTime);
        Destroy(gameObject);
    }
}
