/*
 * Hero choice button. Start fills the icon and name from HeroInfo, and a click passes the button
 * to OnClickEvent.
 */
using UnityEngine;
using System;

public class FirstPanelButton : CachedMonoBehaviour {

	public event Action<FirstPanelButton> OnClickEvent;

	[SerializeField]
	private UISprite iconSprt;

	[SerializeField]
	private UILabel nameLbl;

	[SerializeField]
	private int heroNumber;
	public int HeroNumber {
		get {
			return heroNumber;
		}
	}

	private SelectHeroManager.HeroInfoContainer heroInfo;
	public SelectHeroManager.HeroInfoContainer HeroInfo {
		get {
			// The entry is read from SelectHeroManager.Heroes on first access and then kept, so
			// heroNumber must be a valid index by then.
			return heroInfo
				?? (heroInfo = SingletonMonoBehaviour<SelectHeroManager>.Instance.Heroes[HeroNumber]);
		}
	}

	void Start()
	{
		iconSprt.spriteName = SingletonMonoBehaviour<AtlasesManager>.Instance.GetHeroIconNameBy(HeroInfo.HeroType);
		nameLbl.text = HeroInfo.HeroName;
	}

	void OnClick()
	{
		if(OnClickEvent != null)
		{
			OnClickEvent(this);
		}
	}
}
