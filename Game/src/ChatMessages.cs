/// <summary>
/// Chat messages.
/// </summary>
public enum ChatMessages
{
    /// <summary>
    /// Values follow declaration order, from First = 0 to Sixth = 5.
    /// </summary>
    First,
    Second,
    Third,
    Fourth,
    Fifth,
    Sixth,
}
