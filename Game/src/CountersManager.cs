/*
 * Keeps a static registry of counter controls grouped by value type, so one call refreshes every
 * counter of that type. Registering a counter switches it to manual update mode and unregistering
 * switches it back. UpdateCounters calls UpdateManual on each counter registered for the given
 * type.
 */
using System.Collections.Generic;


public class CountersManager
{
	private static readonly Dictionary< CouterValueType, List< ICounterControl > > counters = new Dictionary<CouterValueType, List<ICounterControl>>();

	public static void RegistrationCounter(CouterValueType valueType, ICounterControl counter)
	{
		// Null counters are ignored and a counter already in the list is not added again, so
		// SetManualUpdateMode runs only for new registrations.
		if ( (counter != null) )
		{
			if (!counters.ContainsKey(valueType)) 
			{
			    counters.Add(valueType, new List<ICounterControl> { counter });
			    counter.SetManualUpdateMode();
			} 
			else if (!counters[valueType].Contains(counter))
			{
				counters[valueType].Add(counter);
				counter.SetManualUpdateMode();
			}
		}
	}

	public static void UnregistrationCounter(CouterValueType valueType, ICounterControl counter)
	{
		// A counter that was never registered under this type is still switched to automatic mode.
		if ( counter != null && counters.ContainsKey( valueType ) )
		{
		    counter.SetAutomaticalUpdateMode();
			counters[valueType].Remove(counter);
		}
	}

	public static void UpdateCounters(CouterValueType valueType)
	{
		if (counters.ContainsKey(valueType))
		{
			foreach (ICounterControl counter in counters[valueType])
			{
				counter.UpdateManual(valueType);
			}
		}
	}

    public static void UnregistrationAllCounters()
    {
        foreach ( var counter in counters )
        {
            foreach ( var i in counter.Value )
            {
                if ( i != null )
                {
                    i.SetAutomaticalUpdateMode();
                }
            }

            counter.Value.Clear();
        }

        counters.Clear();
    }
}
