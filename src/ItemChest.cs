/*
 * A chest that notifies the player on approach and opens the chest UI. When a Player enters the
 * trigger, it plays a sound, spawns an info object one unit above the graphics and marks the
 * player as in range. While the player is in range, holding F activates GameUI's chest panel.
 * Leaving the trigger clears the flag.
 */
using UnityEngine;

public class ItemChest : Item
{
    public GameSound notifySound;
    public GameObject infoPrefab;
    public Transform transfGFX;

    bool playerInRange = false;
    KeyCode openKey = KeyCode.F;
    private static Player playerBuf;

    private void Update()
    {
        if (playerInRange)
        {
            // GetKey is true on every frame the key is held, so Open runs repeatedly while F stays
            // down.
            if (Input.GetKey(openKey))
            {
                Open();
            }
        }
    }

    void Open()
    {
        GameUI.inst.chestUI.SetActive(true);
    }

    private void OnTriggerEnter(Collider other)
    {
        playerBuf = other.GetComponent<Player>();

        if (playerBuf != null)
        {
            notifySound.Play();
            Instantiate(infoPrefab, transfGFX.position + Vector3.up, Quaternion.identity);
            playerInRange = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        playerBuf = other.GetComponent<Player>();

        if (playerBuf != null)
        {
            playerInRange = false;
        }
    }
}
