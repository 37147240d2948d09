// Stand-in for the postVHSPro camera effect, a bought engine asset: its tape noise settings,
// with nothing drawn.
using UnityEngine;

public class postVHSPro : MonoBehaviour
{
    public float tapeNoiseTH, tapeNoiseSpeed;
}
