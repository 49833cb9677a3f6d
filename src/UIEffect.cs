/*
 * Destroys its own GameObject lifeTime seconds after Awake.
 */
using System.Collections;
using UnityEngine;

public class UIEffect : MonoBehaviour
{
    public float lifeTime = 2;

    private void Awake()
    {
        StartCoroutine(KillIE());
    }

    private IEnumerator KillIE()
    {
        yield return new WaitForSeconds(lifeTime);
        Destroy(gameObject);
    }
}
