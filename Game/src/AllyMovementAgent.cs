/*
 * Exposes the agent's proxy transform to code outside the agent class hierarchy.
 */
using UnityEngine;

public class AllyMovementAgent : BaseMovementAgent
{
    public Transform Proxy
    {
        get
        {
            return proxy;
        }
    }
}
