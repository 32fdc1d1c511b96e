/// <summary>
/// Reasons shown on the restart screen, printed by their names.
/// </summary>
public enum RestartReason
{
    fewGold,
    noball
}
