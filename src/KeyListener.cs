using System;
using UnityEngine;
using IxvoZo;

/// <summary>
/// Placed in a scene; raises onEscapePress when the back key (Escape) goes down.
/// </summary>
public class KeyListener : SceneSingleton<KeyListener>
{
    public event Action onEscapePress;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && onEscapePress != null)
        {
            onEscapePress();
        }
    }
}
