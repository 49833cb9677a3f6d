/*
 * Shows health as a row of slot images. On enable, it shows as many slots as max health allows.
 * Each frame it paints the first health slots full and the other shown slots empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLifeUI : MonoBehaviour
{
    public Player player;
    public Sprite slotFull, slotEmpty;
    public Image[] slots;
    int slotsActive = 0;
    int healthBuf;

    public void OnEnable()
    {
        UpdateSlotsAmount();
    }

    public void Update()
    {
        if (player != null)
        {
            // Example: health 3.7 truncates to 3. With maxHealth 5 and 6 slots, five slots show:
            // three full and two empty.
            healthBuf = Mathf.Clamp((int)(player.stats.health), 0, slots.Length);

            for (int i = 0; i < slotsActive; i++)
            {
                slots[i].sprite = slotEmpty;
            }

            for (int i = 0; i < healthBuf; i++)
            {
                slots[i].sprite = slotFull;
            }
        }
    }

    /// <summary>
    /// Reads player.stats, which Player builds in Awake. Max health above the slot count is
    /// clamped.
    /// </summary>
    private void UpdateSlotsAmount()
    {
        var stats = player.stats;
        slotsActive = Mathf.Clamp((int)stats.maxHealth, 0, slots.Length);

        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < slotsActive; i++)
        {
            slots[i].gameObject.SetActive(true);
        }
    }
}
