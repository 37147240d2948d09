using UnityEngine;

/// <summary>
/// The ritual object of one step type. active means the candle is lit, the salt is laid or the
/// phrase is spoken.
/// </summary>
public class Ritual : Clickable
{
    public SeanceStepTypes RitualType;
    public bool active;

    /// <summary>
    /// Clicking lights or puts out the candle, or lays or sweeps away the salt.
    /// </summary>
    public override void ClickFunction()
    {
        active = !active;
    }
}
