/*
 * When the object is enabled, plays the game-over sound and fades a canvas group in from
 * transparent.
 */
using System.Collections;
using UnityEngine;

public class GameOverUI : MonoBehaviour
{
    public CanvasGroup cg;
    public GameSound gameOverSound;

    public void OnEnable()
    {
        gameOverSound.Play();
        StartCoroutine(AnimateAlphaIE());
    }

    private IEnumerator AnimateAlphaIE()
    {
        float alpha = 0;
        // At 0.5 per second the fade takes about two seconds.
        float speed = 0.5f;

        while (alpha < 1)
        {
            cg.alpha = alpha;
            alpha += Time.deltaTime * speed;
            yield return null;
        }

        // The loop's last frame can leave alpha just under 1, so full opacity is set here.
        cg.alpha = 1;
    }
}
