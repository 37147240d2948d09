/// <summary>
/// Ghost states and seance step kinds, whose real values follow NONE.
/// </summary>
public enum GhostStates
{
    WAITING,
    ANGRY,
    POLTERGEIST
}

public enum SeanceStepTypes
{
    NONE,
    SPEAK,
    LIGHT_CANDLE,
    SALT_CIRCLE,
}
