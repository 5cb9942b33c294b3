using System;
using UnityEngine;

/// <summary>
/// Follows the pointer (mouse button 0, which Unity also feeds from the first touch) and raises
/// OnSwipe each time a held pointer has moved more than MinDistanceForSwipe pixels.
/// </summary>
public class SwipeDetector : MonoBehaviour
{
    public static event Action<SwipeData> OnSwipe;

    public float MinDistanceForSwipe = 20f;

    private Vector2 _startPosition;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _startPosition = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            DetectSwipe(Input.mousePosition);
        }
    }

    private void DetectSwipe(Vector2 position)
    {
        float deltaX = position.x - _startPosition.x;
        float deltaY = position.y - _startPosition.y;
        if (Mathf.Abs(deltaX) <= MinDistanceForSwipe && Mathf.Abs(deltaY) <= MinDistanceForSwipe) return;

        SwipeDirection direction;
        if (Mathf.Abs(deltaY) > Mathf.Abs(deltaX))
        {
            direction = deltaY > 0 ? SwipeDirection.Up : SwipeDirection.Down;
        }
        else
        {
            direction = deltaX > 0 ? SwipeDirection.Right : SwipeDirection.Left;
        }

        // The next swipe of a long drag starts here, so one drag raises several events.
        OnSwipe?.Invoke(new SwipeData { Direction = direction, StartPosition = _startPosition, EndPosition = position });
        _startPosition = position;
    }
}

public struct SwipeData
{
    public Vector2 StartPosition;
    public Vector2 EndPosition;
    public SwipeDirection Direction;
}

public enum SwipeDirection
{
    Up,
    Down,
    Left,
    Right
}
