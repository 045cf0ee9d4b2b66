/// <summary>
/// A ring's short info is the generic parameter summary alone.
/// </summary>
public class ThingRing : ThingBase
{
	public override string ShortInfo
	{
		get
		{
			return ParamatersInfo();
		}
	}
}
