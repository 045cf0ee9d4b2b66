/*
 * A sensor that clears its list, fills it with hero targets in range from the sensors manager, and
 * then drops persons out of line of sight or invisible.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroSensor : Sensor {

	public HeroSensor()
	{
	}

	public override List<GamePerson> Check (PersonType personType)
	{
		persons.Clear ();
		if (SensorsManager.Instance.GetTargetsForHero (Center, this.Range, ref persons)) {
			for (int i = persons.Count - 1; i >= 0; --i) {
				var person = persons [i];
				if (!CheckLineOfSight (person.CachedTransform) || person.IsInvisible) {
					persons.Remove (person);
					continue;
				}
			}
		}
		return persons;
	}
}
