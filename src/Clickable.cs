using UnityEngine;

/// <summary>
/// A scene object that the player can click. A click (the engine's OnMouseDown) calls
/// ClickFunction.
/// </summary>
public abstract class Clickable : MonoBehaviour
{
    public abstract void ClickFunction();

    void OnMouseDown()
    {
        ClickFunction();
    }
}
