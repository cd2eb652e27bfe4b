/*
 * Holds the game-started flag and the classic-mode boost timer object behind a static instance set
 * in Awake; StartGame and CloseClassicModeBoostTimer change them.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public GameObject classicModeBoostTimer;

    [HideInInspector] public bool gameStarted;

    void Awake()
    {
        instance = this;
    }

    public void CloseClassicModeBoostTimer()
    {
        classicModeBoostTimer.SetActive(false);
    }

    public void StartGame()
    {
        gameStarted = true;
    }
}
