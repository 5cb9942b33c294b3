using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the ball; routes each collision by the other object's name or tag to a bounce, a goal or
/// a sound.
/// </summary>
public class CollisionDetector : MonoBehaviour
{
    public GameBoard GameBoard;
    public BallMovement BallMovement;
    public ScoreManager ScoreManager;
    public SoundManager SoundManager;

    private GameController _gameController;

    private void Start()
    {
        _gameController = GetComponentInParent<GameController>();
    }

    // Bounce Ball from Racket
    private void BounceFromRacket(Collision2D other)
    {
        Vector2 ballPosition = transform.position;
        Vector2 racketPosition = other.gameObject.transform.position;

        float racketHeight = other.collider.bounds.size.y;

        // Direction Right
        float dirX;

        // Direction change only by new position of local player
        if (other.gameObject.name == "RacketPlayer1")
        {
            // RacketPlayer1 sends the ball right when the player is on the left; the check below
            // mirrors this for the right side.
            dirX = +1f;
        }
        else
        {
            dirX = -1f;
        }

        // Opposite x-direction because position of gameObject changed
        if (_gameController.PlayerPosition == "Right")
        {
            dirX = dirX * -1f;
        }

        // Different hit behaviour for ball
        float dirY = (ballPosition.y - racketPosition.y) / racketHeight;

        // dirY is the hit offset over racket height, about ±0.5 at the edges: 0.5 above the centre
        // of a 2-unit racket gives 0.25. The counter rises first so the return already uses the
        // new speed.
        this.BallMovement.IncreaseHitCounter();
        this.BallMovement.MoveBall(new Vector2(dirX, dirY));
    }

    // Ball and Racket Collision
    private void OnCollisionEnter2D(Collision2D other)
    {
        string otherGameObjectName = other.gameObject.name;

        // Collision detector of Racket 1 and Racket2
        if (otherGameObjectName == "RacketPlayer1" || otherGameObjectName == "RacketPlayer2")
        {
            this.SoundManager.HitRacket();

            // Ball behaviour after hit
            BounceFromRacket(other);
        }

        // Collision detector of Goal (Gate) - Player 1
        else if (otherGameObjectName == "GoalLeft")
        {
            this.SoundManager.Goal();

            // Credits player two; the next serve heads toward racket 2's side.
            StartCoroutine(PauseGameOnGoal(false));
        }

        // Collision detector of Goal (Gate) - Player 2
        else if (otherGameObjectName == "GoalRight")
        {
            this.SoundManager.Goal();

            StartCoroutine(PauseGameOnGoal(true));
        }
        else if (other.gameObject.CompareTag("Wall"))
        {
            this.SoundManager.HitWall();
        }
    }

    public IEnumerator PauseGameOnGoal(bool isStartingPlayer1 = true)
    {
        // Locked during the goal pause so the button cannot flip timeScale underneath it.
        this.GameBoard.EnableDisableBtnPlay(false);

        Time.timeScale = 0f;

        // Real time is needed, since scaled waits never finish at timeScale 0. Physics stops
        // meanwhile, so the score changes only after the pause.
        yield return new WaitForSecondsRealtime(1.0f);

        Time.timeScale = 1f;

        if (isStartingPlayer1)
        {
            this.ScoreManager.GoalByPlayerOne();
        }
        else
        {
            this.ScoreManager.GoalByPlayerTwo();
        }
        this.GameBoard.EnableDisableBtnPlay();

        this.BallMovement.StartCoroutine(this.BallMovement.StartBall(isStartingPlayer1));
    }
}
