/*
 * Drives the ball on a 2D rigidbody and resets the ball and both rackets between rallies. Start
 * copies the speed settings from the parent GameController and launches StartBall, which
 * repositions everything, waits two seconds and then serves. MoveBall turns a direction into
 * velocity using a base speed plus a per-hit bonus, and IncreaseHitCounter grows that bonus.
 * Callers must bump the counter before calling MoveBall for a hit to count. The counter is reset
 * on every serve.
 */
using System.Collections;
using UnityEngine;

public class BallMovement : MonoBehaviour
{
    public GameObject Racket1;
    public GameObject Racket2;

    private GameController _gameController;
    private float _movementSpeed;
    private float _extraSpeedPerHit;
    private float _maxSpeed;
    private int _hitCounter;
    private Rigidbody2D _rigidbody2D;

    private void Awake()
    {
        _hitCounter = 0;
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Reading these values in Start rather than Awake works because GameController fills them
        // in its own Awake, and every Awake runs before any Start.
        _gameController = GetComponentInParent<GameController>();

        _movementSpeed = _gameController.BallMovementSpeed;
        _extraSpeedPerHit = _gameController.BallExtraSpeedPerHit;
        _maxSpeed = _gameController.BallMaxSpeed;

        StartCoroutine(StartBall());
    }

    // Racket && Ball => Reset
    private void RepositionAll()
    {
        _hitCounter = 0;

        // Ball => Reset
        _rigidbody2D.velocity = new Vector2(0, 0);
        transform.localPosition = new Vector3(0, 0, 0);

        // Racket 1 => Reset
        Racket1.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);

        // The layout mirrors on x: Racket1 sits at -7.4 when the player is on the left and at +7.4
        // otherwise, and Racket2 always takes the opposite side.
        if (_gameController.PlayerPosition == "Left")
        {
            Racket1.transform.localPosition = new Vector3(-7.4f, 0, 0);
        }
        else
        {
            Racket1.transform.localPosition = new Vector3(7.4f, 0, 0);
        }

        // Racket 2 => Reset
        Racket2.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);

        if (_gameController.PlayerPosition == "Left")
        {
            Racket2.transform.localPosition = new Vector3(7.4f, 0, 0);
        }
        else
        {
            Racket2.transform.localPosition = new Vector3(-7.4f, 0, 0);
        }
    }

    // Ball Start Function
    public IEnumerator StartBall(bool isStartingPlayer1 = true)
    {
        // RepositionAll also zeroes the hit counter, so every serve starts at the base speed.
        RepositionAll();

        // Delay
        yield return new WaitForSeconds(2f);

        // y direction can be random
        float dirY = Random.Range(-0.2f, 0.2f);

        // Ball starting direction
        if (_gameController.PlayerPosition == "Left")
        {
            // In both layouts, true serves toward Racket1's side: -x when the player is left, +x
            // when right.
            if (isStartingPlayer1)
            {
                MoveBall(new Vector2(-1, dirY));
            }
            else
            {
                MoveBall(new Vector2(1, dirY));
            }
        }
        else
        {
            if (isStartingPlayer1)
            {
                MoveBall(new Vector2(1, dirY));
            }
            else
            {
                MoveBall(new Vector2(-1, dirY));
            }
        }
    }

    // Move Ball
    public void MoveBall(Vector2 direction)
    {
        // Speed grows linearly with hits, e.g. Easy gives 4.5 + 0.4 * 3 hits = 5.7. The direction
        // is not normalized, so a nonzero y component makes the actual speed larger than this
        // value.
        float speed = _movementSpeed + _extraSpeedPerHit * _hitCounter;

        _rigidbody2D.velocity = direction * speed;
    }

    public void IncreaseHitCounter()
    {
        // The cap compares only the bonus, not base plus bonus, with _maxSpeed. On Easy, 0.4 * 62
        // = 24.8 < 25 still allows the step to 63, and 0.4 * 63 = 25.2 then stops further growth.
        if (_hitCounter * _extraSpeedPerHit < _maxSpeed)
        {
            _hitCounter++;
        }
    }
}
