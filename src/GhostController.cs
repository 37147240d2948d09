/*
 * Keeps a power count that AddToPower raises by one per call.
 */
using UnityEngine;

public class GhostController : SingletonComponent<GhostController>
{
    public int power;

    public void AddToPower()
    {
        power++;
    }
}
