/// <summary>
/// Base for one entry in the effects panel: subclasses implement Init to bind an IDisplayedEffect,
/// which is exposed through Effect, and Show and Hide switch the GameObject.
/// </summary>
public abstract class DisplayedEffectsPanelItem : CachedMonoBehaviour
{
	public abstract void Init(IDisplayedEffect targetEffect);
	
	protected IDisplayedEffect effect;
	public IDisplayedEffect Effect
	{
		get
		{
			return this.effect;
		}
	}
	
	#region Show, Hide
	
	protected virtual void Show()
	{
		this.gameObject.SetActive(true);
	} // Show()
	
	protected virtual void Hide()
	{
		this.gameObject.SetActive(false);
	} // Hide()
	
	#endregion
}
