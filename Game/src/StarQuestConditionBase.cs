/*
 * Base for star conditions: subclasses supply IsDone, and Count walks the nextCondition chain, so
 * a three-link chain gives 3.
 */
using UnityEngine;

public abstract class StarQuestConditionBase : MonoBehaviour
{
	public int Count{
		get{
			int count = 1;
			if(this.nextCondition != null)
				count += nextCondition.Count;

			return count;
		}
    }
    
	public string Description
    {
		get
        {
			return description.Localized();
        }
    }

	public abstract bool IsDone { get; }

	[SerializeField]
	protected string description;
	[SerializeField]
	protected StarQuestConditionBase nextCondition;
}
