/*
 * An animated coin that steps through its sprites on a timer. When a Player enters its trigger, it
 * adds its value to the player, plays a sound and destroys itself.
 */
using UnityEngine;

public class ItemCoin : Item
{
    public GameSound pickupSound;
    public int value = 1;
    public float animSpeed = 0.2f;

    private Player playerBuf;

    [Header("Animation")]
    public Sprite[] coinSprites;
    public SpriteRenderer sr;

    private float time = 0;
    private int frame = 0;

    public void Update()
    {
        time += Time.deltaTime;

        if (time > animSpeed)
        {
            // Subtracting keeps the leftover time, so frame timing does not drift. The modulo
            // requires at least one sprite.
            time -= animSpeed;
            frame = (frame+1) % coinSprites.Length;
            sr.sprite = coinSprites[frame];
        }
    }

    public void OnTriggerEnter(Collider col)
    {
        playerBuf = col.GetComponent<Player>();
        
        if (playerBuf != null)
        {
            playerBuf.AddCoins(value);
            pickupSound.Play();
            Destroy(gameObject);
        }
    }
}
