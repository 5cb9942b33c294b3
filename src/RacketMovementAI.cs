using UnityEngine;

/// <summary>
/// Computer racket: chases the ball's y every frame at Player2MovementSpeed.
/// </summary>
public class RacketMovementAI : MonoBehaviour
{
    public GameObject Ball;

    private GameController _gameController;
    private Rigidbody2D _rigidbody2D;
    private float _movementSpeed;

    // Start is called before the first frame update
    void Start()
    {
        _gameController = GetComponentInParent<GameController>();

        _movementSpeed = _gameController.Player2MovementSpeed;
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Move Racket with a little delay with increment 0.5 units
        if (Mathf.Abs(transform.position.y - Ball.transform.position.y) > 0.5)
        {
            // Move up
            if (transform.position.y < Ball.transform.position.y)
            {
                // Moves only when the ball is over 0.5 units away in y, so the racket halts
                // instead of jittering at the ball's height.
                _rigidbody2D.velocity = new Vector2(0, 1) * _movementSpeed;
            }
            // Move down
            else if (transform.position.y > Ball.transform.position.y)
            {
                _rigidbody2D.velocity = new Vector2(0, -1) * _movementSpeed;
            }
        }
        else
        {
            _rigidbody2D.velocity = new Vector2(0, 0);
        }
    }
}
