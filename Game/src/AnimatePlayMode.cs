/// <summary>
/// OnlyAtCamera is 0, so an unset play mode means OnlyAtCamera.
/// </summary>
public enum AnimatePlayMode
{
    // Only at camera.
    OnlyAtCamera,

    // Always.
    Always,
}
