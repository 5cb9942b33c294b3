/*
 * Holds the current settings and handles navigation for the scene. Awake loads the stored settings
 * into read-only properties and maps the difficulty name to ball and racket speeds, so siblings
 * that read them in Start see filled values. Update maps Escape either to quitting or to loading
 * the scene named in ActionOnBackPress. LoadScene re-reads settings before choosing the mirrored
 * layout for a right-side player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public bool IsSoundEnable { get; private set; }

    public string Difficulty { get; private set; }
    public float BallMovementSpeed { get; private set; }
    public float BallExtraSpeedPerHit { get; private set; }
    public float BallMaxSpeed { get; private set; }
    public float Player1MovementSpeed { get; private set; }
    public float Player2MovementSpeed { get; private set; }

    public string PlayerController { get; private set; }
    public string PlayerPosition { get; private set; }
    public int GamePoint { get; private set; }
    public string PlayerName { get; private set; }

    private Settings _settings;
    /// <summary>
    /// Set in the inspector: "Exit" quits the application, and any other value is used as a scene
    /// name.
    /// </summary>
    public string ActionOnBackPress = "Exit";

    private void Awake()
    {
        GetSettings();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (ActionOnBackPress == "Exit")
            {
                ExitGame();
            }
            else
            {
                // The back key also works while paused, and timeScale carries across scenes.
                Time.timeScale = 1f;
                LoadScene(ActionOnBackPress);
            }
        }
    }

    public void LoadScene(string sceneName)
    {
        // Re-reading first lets a position just changed in the settings menu pick the right
        // layout, e.g. PlayerPosition "Right" with sceneName "Main" loads "Main Right".
        GetSettings();

        if (sceneName == "Main")
        {
            if (PlayerPosition == "Right")
            {
                SceneManager.LoadScene("Main Right");
            }
            else
            {
                SceneManager.LoadScene(sceneName);
            }
        }
        else
        {
            SceneManager.LoadScene(sceneName);
        }
    }

    /// <summary>
    /// The index overload loads by build index and does not re-read settings.
    /// </summary>
    public void LoadScene(int sceneIndex)
    {
        SceneManager.LoadScene(sceneIndex);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    private void GetSettings()
    {
        _settings = new Settings();

        IsSoundEnable = _settings.IsSoundEnable;
        Difficulty = _settings.Difficulty;
        // A difficulty other than Easy, Medium or Hard leaves the speeds at their previous values,
        // which are zero on the first call.
        if (Difficulty == "Easy")
        {
            BallMovementSpeed = 4.5f;
            BallExtraSpeedPerHit = 0.4f;
            BallMaxSpeed = 25f;
            Player1MovementSpeed = 5f;
            Player2MovementSpeed = 3.6f;
        }
        else if (Difficulty == "Medium")
        {
            BallMovementSpeed = 5f;
            BallExtraSpeedPerHit = 0.5f;
            BallMaxSpeed = 35f;
            Player1MovementSpeed = 5.5f;
            Player2MovementSpeed = 3.8f;
        }
        else if (Difficulty == "Hard")
        {
            BallMovementSpeed = 6f;
            BallExtraSpeedPerHit = 0.8f;
            BallMaxSpeed = 50f;
            Player1MovementSpeed = 8f;
            Player2MovementSpeed = 6f;
        }

        PlayerController = _settings.PlayerController;
        PlayerPosition = _settings.PlayerPosition;
        GamePoint = _settings.GamePoint;
        PlayerName = _settings.PlayerName;
    }
}
