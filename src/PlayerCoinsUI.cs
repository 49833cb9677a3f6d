/*
 * Keeps a text label showing the player's coin count, updated by the coin event only while this
 * component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCoinsUI : MonoBehaviour
{
    [SerializeField]
    private Player player;
    [SerializeField]
    private Text text;

    public void OnEnable()
    {
        player.OnCoinE.AddListener(OnCoinUpdate);
    }

    public void OnDisable()
    {
        player.OnCoinE.RemoveListener(OnCoinUpdate);
    }

    public void OnCoinUpdate()
    {
        text.text = player.coins.ToString();
    }
}
