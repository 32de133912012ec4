using System;
using UnityEngine;

/// <summary>
/// Tells the model and stamp managers when a press (mouse button or touch) begins or ends.
/// </summary>
public class InputManager : SimpleSingleton<InputManager>
{
    public event Action<bool> OnPressed;

    private bool WasPressed;

    private void Update()
    {
        bool pressed = Input.GetMouseButton(0);
        if (pressed != WasPressed)
        {
            WasPressed = pressed;
            if (OnPressed != null)
            {
                OnPressed(pressed);
            }
        }
    }
}
