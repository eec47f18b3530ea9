// Stand-in for the Simple Touch Controller asset: an on-screen stick whose finger the host moves.
using System;
using UnityEngine;

public class SimpleTouchController : MonoBehaviour
{
    public event Action<Vector2> TouchEvent;
    public event Action<bool> TouchStateEvent;

    // Each axis from -1 to 1, and zero while no finger is down.
    public Vector2 GetTouchPosition { get; private set; }

    // Puts the finger at position, or lifts it when position is zero.
    public void Touch(Vector2 position)
    {
        bool wasTouched = GetTouchPosition.x != 0f || GetTouchPosition.y != 0f;
        bool touched = position.x != 0f || position.y != 0f;
        GetTouchPosition = new Vector2(Math.Clamp(position.x, -1f, 1f), Math.Clamp(position.y, -1f, 1f));
        if (touched != wasTouched) TouchStateEvent?.Invoke(touched);
        if (touched) TouchEvent?.Invoke(GetTouchPosition);
    }
}
