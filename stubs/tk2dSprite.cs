// Stand-in for 2D Toolkit's sprite, a bought engine asset: SetSprite shows the named sprite and
// keeps that name.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public string spriteName;

    public void SetSprite(string name) { spriteName = name; }
}
