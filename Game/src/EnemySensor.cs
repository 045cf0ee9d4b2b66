using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Describes a sensor of enemies.
/// </summary>
public class EnemySensor : Sensor
{
	/// <summary>
	/// Initializes a new instance of the <see cref="EnemySensor"/> class.
	/// </summary>
	public EnemySensor()
	{
	}

	/// <summary>
	/// Returns list of the detected persons.
	/// </summary>
	/// <returns>List of the detected persons.</returns>
	public override List<GamePerson> Check (PersonType personType)
	{
		// PersonType is a flag set. When it includes Hero or Ally and invisibleMode is on, the
		// previous result list is returned unchanged.
		if((personType & PersonType.Hero) != 0 || (personType & PersonType.Ally) != 0){
			if(invisibleMode)
				return persons;
		}
		// GetTargetsForEnemy fills persons by ref. Persons out of sight or invisible are then
		// removed, walking backward.
		if(SensorsManager.Instance.GetTargetsForEnemy(Center, this.Range, ref persons, personType)){
			for(int i = persons.Count - 1; i >= 0; --i){
				var person = persons[i];
				if( !CheckLineOfSight(person.CachedTransform) || person.IsInvisible){
					persons.Remove(person);
					continue;
				}
			}
		}
		return persons;
	}
}
