/// <summary>
/// Episode. 
/// </summary>
public enum EpisodeEnum
{
    /// <summary>
    /// Any.
    /// </summary>
    Any = 0,

    /// <summary>
    /// First.
    /// </summary>
    Epsode_1 = 1,

    /// <summary>
    /// Second.
    /// </summary>
    Epsode_2 = 2,

    /// <summary>
    /// Third.
    /// </summary>
    Epsode_3 = 3,

    /// <summary>
    /// Fourth.
    /// </summary>
    Epsode_4 = 4,

    /// <summary>
    /// Fifth.
    /// </summary>
    Epsode_5 = 5,

    /// <summary>
    /// Sixth.
    /// </summary>
    Epsode_6 = 6,

    /// <summary>
    /// Seventh.
    /// </summary>
    Epsode_7 = 7,
}
