/// <summary>
/// Gold and experience earned and awarded for one win, plus star flags.
/// </summary>
public class RewardContainer
{
	public int 		obtainedGold;
	public int		awardGold;
	public int 		obtainedExperience;
	public int 		awardExperience;

	public bool[]	stars = new bool[3];
}
