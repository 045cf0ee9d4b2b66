/// <summary>
/// Loop is 0, so an unset style means Loop.
/// </summary>
public enum AnimateStyle
{
    // Once forward.
    Loop,

    // Forward and then backward.
    PingPong,
}
