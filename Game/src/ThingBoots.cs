/// <summary>
/// Boots use the generic parameter summary from ParamatersInfo as short info.
/// </summary>
public class ThingBoots : ThingBase
{
	public override string ShortInfo
	{
		get
		{
			return ParamatersInfo();
		}
	}
}
