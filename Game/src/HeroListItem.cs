/*
 * Fills one hero entry's labels with the localized name and description and the three stat values,
 * and keeps the hero container so callers can read back which hero the entry shows.
 */
using UnityEngine;

public class HeroListItem : CachedMonoBehaviour
{
    [SerializeField]
    private UILabel nameLbl;
    [SerializeField]
    private UILabel strengthLbl;
    [SerializeField]
    private UILabel agilityLbl;
    [SerializeField]
    private UILabel intelligenceLbl;
    [SerializeField]
    private UILabel descriptionLbl;

    private SelectHeroManager.HeroInfoContainer heroContainer;

    public SelectHeroManager.HeroInfoContainer HeroContainer { get { return heroContainer; } }

    public void Init(SelectHeroManager.HeroInfoContainer hero)
    {
        nameLbl.text = hero.HeroName.Localized();
        strengthLbl.text = hero.HeroParameters.Strength.ToString();
        agilityLbl.text = hero.HeroParameters.Agility.ToString();
        intelligenceLbl.text = hero.HeroParameters.Intelligence.ToString();
        descriptionLbl.text = hero.Description.Localized();
        heroContainer = hero;
    }

	private void Start () {
	
	}
	
	private void Update () {
	
	}
}
