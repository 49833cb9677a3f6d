/*
 * A lazily located scene singleton that shows the game-over object when the player dies and
 * exposes the chest UI to other scripts.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
    private static GameUI _inst;
    public static GameUI inst
    {
        get
        {
            // Searched once, then cached; searched again if the cached object is destroyed.
            if (_inst == null) _inst = FindObjectOfType<GameUI>();
            return _inst;
        }
    }

    public Player player;

    public GameObject gameOverGO;
    public GameObject chestUI;

    public void Awake()
    {
        player.OnPlayerDeathE.AddListener(OnPlayerDeath);
    }

    public void OnPlayerDeath()
    {
        gameOverGO.SetActive(true);
    }
}
