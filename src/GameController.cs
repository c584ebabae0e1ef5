/*
 * Keeps one scene-wide instance that holds lists of camera, coin, level and player objects and
 * applies an action to all of them at once. Awake creates the lists and publishes the instance, so
 * the Add, Remove and broadcast methods rely on Awake having run first. Restart re-initialises in
 * a fixed order: all cameras, then coins, then levels, then players. The other broadcast methods
 * touch players only.
 */
using Coin;
using Player;
using Level;
using Camera;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if several controllers wake, the last one to run replaces the earlier ones.
    /// </summary>
    public static GameController Instance
    {
        get;
        private set;
    }

    private List<CameraController> m_tCameraControllers;
    private List<CoinController> m_tCoinControllers;
    private List<LevelController> m_tLevelControllers;
    private List<Player.Player> m_tPlayers;

    private void Awake()
    {
        // These settings apply to the whole application, not just this object: the player stops
        // updating while unfocused and aims for 60 frames per second.
        Application.runInBackground = false;
        Application.targetFrameRate = 60;

        m_tCameraControllers = new List<CameraController>();
        m_tCoinControllers = new List<CoinController>();
        m_tLevelControllers = new List<LevelController>();
        m_tPlayers = new List<Player.Player>();

        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    public void ReplacePlayer(string i_sPlayer)
    {
    }

    public void AddPlayer(string i_sPlayer)
    {
    }




    //! Reset scores
    public void ResetScores()
    {
        foreach (Player.Player player in m_tPlayers)
        {
            player.ResetScore();
        }
    }

    public void FakeInput()
    {
        foreach (Player.Player player in m_tPlayers)
        {
            player.FakeInput();
        }
    }

    public void StartGame()
    {
    }

    public void RestartGame()
    {
    }

    public void Restart()
    {
        foreach (CameraController camera in m_tCameraControllers)
        {
            camera.ReInit();
        }

        foreach (CoinController coin in m_tCoinControllers)
        {
            coin.ReInit();
        }

        foreach (LevelController level in m_tLevelControllers)
        {
            level.ReInit();
        }

        foreach (Player.Player player in m_tPlayers)
        {
            player.ReInit(true);
        }
    }

    public void HidePlayers()
    {
        foreach (Player.Player player in m_tPlayers)
        {
            // Deactivating a GameObject keeps its player in m_tPlayers, so Restart and ResetScores
            // still reach hidden players.
            player.gameObject.SetActive(false);
        }
    }

    public void ShowPlayers()
    {
        foreach (Player.Player player in m_tPlayers)
        {
            player.gameObject.SetActive(true);
        }
    }

    public void RemoveCameraController(CameraController i_tCameraController)
    {
        // List.Remove deletes only the first matching entry and does nothing if the object is
        // absent.
        m_tCameraControllers.Remove(i_tCameraController);
    }

    public void RemoveCoinController(CoinController i_tCoinController)
        {
            m_tCoinControllers.Remove(i_tCoinController);
        }

    public void RemoveLevelController(LevelController i_tLevelController)
    {
        m_tLevelControllers.Remove(i_tLevelController);
    }

    public void RemovePlayer(Player.Player i_tPlayer)
    {
        m_tPlayers.Remove(i_tPlayer);
    }

    /// <summary>
    /// There is no duplicate check: an object added twice is re-initialised twice by Restart and
    /// needs two Remove calls.
    /// </summary>
    public void AddCameraController(CameraController i_tCameraController)
    {
        m_tCameraControllers.Add(i_tCameraController);
    }

    public void AddCoinController(CoinController i_tCoinController)
    {
        m_tCoinControllers.Add(i_tCoinController);
    }

    public void AddLevelController(LevelController i_tLevelController)
    {
        m_tLevelControllers.Add(i_tLevelController);
    }

    public void AddPlayer(Player.Player i_tPlayer)
    {
        m_tPlayers.Add(i_tPlayer);
    }
}
