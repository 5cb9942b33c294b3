/*
 * Moves the player's racket by on-screen buttons or by swipes, as chosen by the PlayerController
 * setting. Start caches the speed and the world-space screen bounds. In swipe mode it subscribes
 * to the static swipe event and hides the button canvas; otherwise it shows the canvas.
 * FixedUpdate sets velocity from the button axes, while swipes move the transform directly.
 * OnDestroy removes the static subscription so the event stops calling a destroyed racket.
 */
using UnityEngine;

public class RacketMovement : MonoBehaviour
{
    public CanvasGroup RacketHandlerCanvasGroup;

    private GameController _gameController;
    private float _movementSpeed;
    private Rigidbody2D _rigidbody2D;
    private Vector3 _minScreenBounds;
    private Vector3 _maxScreenBounds;

    // Start is called before the first frame update
    void Start()
    {
        _gameController = GetComponentInParent<GameController>();
        _rigidbody2D = GetComponent<Rigidbody2D>();

        // The screen corners converted to world space give the y range that swipe moves are
        // clamped to.
        _minScreenBounds = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        _maxScreenBounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

        _movementSpeed = _gameController.Player1MovementSpeed;

        if (_gameController.PlayerController == "Swipe")
        {
            SwipeDetector.OnSwipe += SwipeDetector_OnSwipe;

            RacketHandlerCanvasGroup.alpha = 0;

            RacketHandlerCanvasGroup.interactable = false;
            RacketHandlerCanvasGroup.blocksRaycasts = false;
        }
        else
        {
            RacketHandlerCanvasGroup.alpha = 1;

            RacketHandlerCanvasGroup.interactable = true;
            RacketHandlerCanvasGroup.blocksRaycasts = true;

        }
    }

    void FixedUpdate()
    {
        if (_gameController.PlayerController == "Button")
        {
            float y1 = SimpleInput.GetAxis("MoveUp");
            float y2 = SimpleInput.GetAxis("MoveDown");
            // Up wins when both axes are pressed, and with neither pressed the racket stops.
            if (y1 > 0)
            {
                _rigidbody2D.velocity = new Vector2(0, y1) * _movementSpeed;
            }
            else if (y2 > 0)
            {
                _rigidbody2D.velocity = new Vector2(0, -y2) * _movementSpeed;
            }
            else
            {
                _rigidbody2D.velocity = new Vector2(0, 0);
            }
        }
    }

    private void SwipeDetector_OnSwipe(SwipeData data)
    {
        if (data.Direction == SwipeDirection.Up || data.Direction == SwipeDirection.Down)
        {
            float swipeValueY = Mathf.Abs(data.StartPosition.y - data.EndPosition.y);
            // The swipe length in pixels is scaled by speed and 400, converted through the camera,
            // and its absolute y is used as the step; the sign is restored from the swipe
            // direction.
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(0, swipeValueY * _movementSpeed * 400f, 0));
            float posY = Mathf.Abs(pos.y);

            if (data.Direction == SwipeDirection.Down) posY = posY * -1;
            Vector3 objPos = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y + posY, _minScreenBounds.y, _maxScreenBounds.y), transform.position.z);

            // Lerp with Time.deltaTime covers only a fraction of the gap per swipe event, e.g.
            // about 1/60 of it at 60 frames per second.
            transform.position = Vector3.Lerp(transform.position, objPos, Time.deltaTime);
        }
    }

    private void OnDestroy()
    {
        // This mirrors the check in Start, so only a racket that subscribed unsubscribes.
        if (_gameController.PlayerController == "Swipe")
        {
            SwipeDetector.OnSwipe -= SwipeDetector_OnSwipe;
        }
    }
}
