/*
 * Finds the SteerableUnitComponent on its own object on first use and caches it. Update is empty,
 * so this component does nothing per frame.
 */
using Apex.Steering;
using UnityEngine;

public class MecanimMover : CachedMonoBehaviour
{
    private SteerableUnitComponent steer;
    /// <summary>
    /// Компонент SteerableUnitComponent
    /// </summary>
    private SteerableUnitComponent Steer
    {
        get
        {
            var s = steer;
            if (s == null)
                s = GetComponent<SteerableUnitComponent>();

            return steer = s;
        }
    }

    void Update()
    {

    }

}
