/*
 * Singleton that forwards quest lookups by id to an inspector-assigned container.
 */
using UnityEngine;

public class StarQuestsManager : SingletonMonoBehaviour<StarQuestsManager>{

	[SerializeField]
	private StarQuestsContainer questsContainer;

	public StarQuest GetByQuestBy(string id){
		return this.questsContainer.GetBy(id);
		}

	}
