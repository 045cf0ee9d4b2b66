/*
 * Collects the StarQuest components of one object and finds a quest by id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StarQuestsContainer : MonoBehaviour
{
	//Values
	[SerializeField]
	private List<StarQuest> quests = null;

	//Properties
	public List< StarQuest > Quests{
		get{
			// When the serialized list is null, it is built once from this object's StarQuest
			// components, which are then hidden in the inspector.
			if(this.quests == null)
            {
				this.quests = new List<StarQuest>(this.GetComponents<StarQuest>());
                foreach (StarQuest quest in this.quests)
                {
					quest.hideFlags = HideFlags.HideInInspector;
                }
            }
			return this.quests;
		}
    }

	//Methods
	public StarQuest GetBy(string id){
        // Returns null when no quest matches; string Equals compares ordinally and is
        // case-sensitive.
        return this.Quests.Find(q => q.Id.Equals(id));
        }
}
