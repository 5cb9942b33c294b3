/*
 * Counts goals and ends the match. Goals arrive through the two increment methods. On each physics
 * step, FixedUpdate checks whether either score has reached the GamePoint target, stores the
 * outcome for the result scene and loads it, then refreshes both score texts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public Text Player1ScoreText;
    public Text Player2ScoreText;

    private GameController _gameController;
    private int _scoreToWin;
    private int _player1Score;
    private int _player2Score;

    // Start is called before the first frame update
    void Start()
    {
        _gameController = GetComponentInParent<GameController>();

        // With GamePoint 5, the fifth goal ends the match; a target of 0 or less ends it on the
        // first physics step.
        _scoreToWin = _gameController.GamePoint;
    }

    void FixedUpdate()
    {
        // Check score
        if (_player1Score >= _scoreToWin)
        {
            // Player 1 is checked first, so if both scores reach the target in the same step,
            // player 1 wins. ResultProvider reads this key.
            PlayerPrefs.SetString("IsPlayer1Won", "Won");

            // Stop all process while you won
            StopAllCoroutines();
            MoveToResultScene();
        }
        else if (_player2Score >= _scoreToWin)
        {
            PlayerPrefs.SetString("IsPlayer1Won", "Lost");

            // Stop all process while you lost
            StopAllCoroutines();
            MoveToResultScene();
        }

        // Display score
        Player1ScoreText.text = _player1Score.ToString();
        Player2ScoreText.text = _player2Score.ToString();
    }

    public void GoalByPlayerOne()
    {
        this._player1Score++;
    }

    public void GoalByPlayerTwo()
    {
        this._player2Score++;
    }

    private void MoveToResultScene()
    {
        // timeScale persists across scene loads, and a goal pause may have left it at zero.
        Time.timeScale = 1f;
        SceneManager.LoadScene("Result Scene");
    }
}
