using UnityEngine;

/// <summary>
/// Wrapper over PlayerPrefs: each getter reads the stored value on every call and falls back to the
/// default when the key is missing.
/// </summary>
public class Settings
{
    private string DefaultDifficulty = "Easy";
    private string DefaultIsSoundEnable = "Yes";
    private string DefaultPlayerController = "Swipe";
    private string DefaultPlayerPosition = "Left";
    private int DefaultGamePoint = 5;
    private string DefaultPlayerName = "You";

    /// <summary>
    /// The Difficulty property represents the level of player's difficulty in playing the Pong game.
    /// </summary>
    /// <value>The difficulty of the Pong game.</value>
    public string Difficulty
    {
        // Must be exactly Easy, Medium or Hard; GameController sets no speeds for anything else.
        get { return PlayerPrefs.GetString("Difficulty", DefaultDifficulty); }
        set { PlayerPrefs.SetString("Difficulty", value); }
    }

    /// <summary>
    /// The isSoundEnable property represents if the player enables or disables the game sound. Default is enable.
    /// </summary>
    /// <value><c>true</c> if this instance is sound enable; otherwise, <c>false</c>.</value>
    public bool IsSoundEnable
    {
        // Stored as "Yes" or "No"; any other stored text reads as false.
        get { return PlayerPrefs.GetString("IsSoundEnable", DefaultIsSoundEnable) == "Yes"; }
        set { PlayerPrefs.SetString("IsSoundEnable", value ? "Yes" : "No"); }
    }

    /// <summary>
    /// The PlayerController property represents the method selected by user to control player's racket. Default is swipe.
    /// </summary>
    /// <value>The player's controller.</value>
    public string PlayerController
    {
        // RacketMovement acts on "Swipe" and "Button" only; another value shows the buttons but
        // moves nothing.
        get { return PlayerPrefs.GetString("PlayerController", DefaultPlayerController); }
        set { PlayerPrefs.SetString("PlayerController", value); }
    }

    /// <summary>
    /// The PlayerPosition property represents the position where user wants to play. Default is Left.
    /// </summary>
    /// <value>The player's position.</value>
    public string PlayerPosition
    {
        // BallMovement treats anything but "Left" as right, while GameController opens "Main
        // Right" only for exactly "Right".
        get { return PlayerPrefs.GetString("PlayerPosition", DefaultPlayerPosition); }
        set { PlayerPrefs.SetString("PlayerPosition", value); }
    }

    /// <summary>
    /// The GamePoint property represents the game points to be won by a player in the game. Default is 5.
    /// </summary>
    /// <value>The game point.</value>
    public int GamePoint
    {
        get { return PlayerPrefs.GetInt("GamePoint", DefaultGamePoint); }
        set { PlayerPrefs.SetInt("GamePoint", value); }
    }

    public string PlayerName
    {
        get { return PlayerPrefs.GetString("PlayerName", DefaultPlayerName); }
        set { PlayerPrefs.SetString("PlayerName", value); }
    }
}
