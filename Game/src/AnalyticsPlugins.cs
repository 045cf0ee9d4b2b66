/// <summary>
/// Analytics plugins enum.
/// </summary>
public enum AnalyticsPlugins
{
    /// <summary>
    /// Declared first, so Both is 0 and the default for unset fields.
    /// </summary>
    Both,
    Mixpanel,
    Facebook
}
