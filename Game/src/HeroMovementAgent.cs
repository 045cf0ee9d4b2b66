/*
 * Exposes the proxy transform of a pathfinding movement agent.
 */
using UnityEngine;

public class HeroMovementAgent : PathfindingMovementAgent
{
    public Transform Proxy
    {
        get
        {
            return proxy;
        }
    }
}
