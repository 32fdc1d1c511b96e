/// <summary>
/// Kinds of ball; MINA is the only value.
/// </summary>
public enum BallType
{
    MINA
}
