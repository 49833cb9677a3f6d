using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows nothing until the first coin event, because the text is only written in the handler.
/// </summary>
public class PlayerCoinsUI : MonoBehaviour
{
    [SerializeField]
    private Player player;
    [SerializeField]
    private Text text;

    public void OnEnable()
    {
        // Each enable adds another listener and none is removed, so the handler can run several
        // times per coin.
        player.OnCoinE.AddListener(OnCoinUpdate);
    }

    public void OnCoinUpdate()
    {
        text.text = player.coins.ToString();
    }
}
