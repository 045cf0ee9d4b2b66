/*
 * Singleton kept across scene loads that logs memory warnings with the current real time.
 */
using UnityEngine;

public class MemoryManager : SingletonMonoBehaviour<MemoryManager>
{
    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(this);
    }

    public void MemoryWarning(string msg)
    {
        FPSdisplay.Log(msg + " " + Time.realtimeSinceStartup);
    }
}
