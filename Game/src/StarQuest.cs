/*
 * Groups three inspector-assigned conditions as one quest's three stars, found by id. Every star
 * property evaluates its condition on each read, so results follow the current session's
 * statistics and nothing is cached.
 */
using UnityEngine;

public class StarQuest : MonoBehaviour
{
	[SerializeField]
    private string id = "<enter id>";
	[SerializeField]
    private StarQuestConditionBase firstStarCondition;
    [SerializeField]
    private StarQuestConditionBase secondStarCondition;
    [SerializeField]
    private StarQuestConditionBase thirdStarCondition;

	public string Id{
		get{
			return this.id;
		}
	}

    /// <summary>
    /// All three condition fields must be assigned, because each getter dereferences its condition
    /// without a check.
    /// </summary>
    public bool IsFirstStarGetted
    {
		get{
			return this.firstStarCondition.IsDone;
		}
    }
    
    public bool IsSecondStarGetted
    {
		get{
			return this.secondStarCondition.IsDone;
		}
    }
    
    public bool IsThirdStarGetted
    {
		get{
			return this.thirdStarCondition.IsDone;
		}
    }

	/// <summary>
	/// Array order is first, second, third, matching Description.
	/// </summary>
	public bool[] StarGetted{
		get{
			return new bool[]{
				this.firstStarCondition.IsDone,
				this.secondStarCondition.IsDone,
				this.thirdStarCondition.IsDone
			};
        }
    }
    
    /// <summary>
    /// Ranges from 0 to 3; for example, only the second star done gives 1.
    /// </summary>
    public int StarsCount
    {
		get
        {
            int count = 0;
            
			if(this.firstStarCondition.IsDone)
				++ count;
                
			if(this.secondStarCondition.IsDone)
				++ count;
                
			if(this.thirdStarCondition.IsDone)
				++ count;
            
			return count;
        }
    }
    
    public string FirstStarDescription
    {
		get
        {
			return this.firstStarCondition.Description;
        }
    }
    
    public string SecondStarDescription
    {
		get
        {
			return this.secondStarCondition.Description;
        }
    }
    
    public string ThirdStarDescription
    {
		get
        {
			return this.thirdStarCondition.Description;
        }
    }
    
    public string[] Description
    {
		get{
			return new string[]{
				this.firstStarCondition.Description,
				this.secondStarCondition.Description,
				this.thirdStarCondition.Description
			};
        }
    }
}
