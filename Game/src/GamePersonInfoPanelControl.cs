/*
 * Creates, pools and hands out the on-screen bars for game persons: floating titles, enemy, boss,
 * hero and ally health bars, plus shop and altar bars. Each pooled kind has two lists. A bar is
 * taken from the pool or cloned from its template, initialised for its owner, and moved into the
 * active list. The bar's OnRelese event returns it to the pool, so callers never give bars back
 * themselves. Shop bars are created each time and never pooled, and the altar uses its template
 * instance directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GamePersonInfoPanelControl : SingletonMonoBehaviour<GamePersonInfoPanelControl>
{
    #region Static Behaviour

    /// <summary>
    /// Fired after every ShowInfo, so other listeners can repeat the same title, colour and owner.
    /// </summary>
    public static event Action<GamePerson, string, Color> OnShowInfo;

    #endregion

    [SerializeField]
    private TitleInfoBar titleInfoTemplate;
    [SerializeField]
    private EnemyInfoBar enemyInfoTemplate;
    [SerializeField]
    private EnemyBossInfoBar enemyBossInfoTemplate;
    [SerializeField]
    private HeroInfoBar heroInfoTemplate;
    [SerializeField]
    private HeroAllyInfoBar heroAllyInfoTemplate;
    [SerializeField]
    private ShopInfoBar shopInfoTemplate;
    [SerializeField]
    private AltarHeroInfoBar altarHeroInfoTemplate;

    /// <summary>
    /// This is the running depth for enemy bars. It starts at 0 and goes down by two for each newly
    /// created enemy bar, so later bars sit below earlier ones.
    /// </summary>
    private int enemyInfoDepthOrder;
    private List<TitleInfoBar> poolTitleInfo = new List<TitleInfoBar>();
    private List<TitleInfoBar> activeTitleInfo = new List<TitleInfoBar>();

    private List<HeroInfoBar> poolHeroInfo = new List<HeroInfoBar>();
    private List<HeroInfoBar> activeHeroInfo = new List<HeroInfoBar>();

    private List<HeroAllyInfoBar> poolHeroAllyInfo = new List<HeroAllyInfoBar>();
    private List<HeroAllyInfoBar> activeHeroAllyInfo = new List<HeroAllyInfoBar>();

    private List<EnemyInfoBar> poolEnemyInfo = new List<EnemyInfoBar>();
    private List<EnemyInfoBar> activeEnemyInfo = new List<EnemyInfoBar>();

    private List<EnemyBossInfoBar> poolEnemyBossInfo = new List<EnemyBossInfoBar>();
    private List<EnemyBossInfoBar> activeEnemyBossInfo = new List<EnemyBossInfoBar>();

    private List<ShopInfoBar> shopInfoBars = new List<ShopInfoBar>();

    public void ShowInfo(GamePerson owner, string title, Color color)
    {
        // The first pooled bar is reused if there is one, otherwise a new one is cloned. The
        // Remove call that follows does nothing for a fresh clone.
        TitleInfoBar titleInfo = poolTitleInfo.Count > 0 ? poolTitleInfo[0] : CreateInfoBar(titleInfoTemplate);
        poolTitleInfo.Remove(titleInfo);

        titleInfo.Init(owner, title, color);
        // The subscription is added on every acquire, because the bar clears its own events after
        // each release.
        titleInfo.OnRelese += ReleseTitleInfoBar;
        activeTitleInfo.Add(titleInfo);
        titleInfo.Show();

        if (OnShowInfo != null)
            OnShowInfo(owner, title, color);
    }

    public void AssignInfoBar(GamePerson owner)
    {
        if (owner.PersonType == PersonType.Boss)
        {
            EnemyBossInfoBar enemyBossInfo = poolEnemyBossInfo.Count > 0 ? poolEnemyBossInfo[0] : CreateInfoBar(enemyBossInfoTemplate);
            poolEnemyBossInfo.Remove(enemyBossInfo);

            enemyBossInfo.Init((EnemyBoss)owner);
            enemyBossInfo.OnRelese += ReleseEnemyBossInfoBar;
            activeEnemyBossInfo.Add(enemyBossInfo);
            enemyBossInfo.Show();
        }
        else if (owner.PersonType == PersonType.Enemy)
        {
            EnemyInfoBar enemyInfo = poolEnemyInfo.Count > 0 ? poolEnemyInfo[0] : CreateInfoBar(enemyInfoTemplate);
            // Only a bar that was not already in the pool, meaning a fresh clone, gets new depths.
            // A reused bar keeps the depths it was given when created.
            if (!poolEnemyInfo.Contains(enemyInfo))
                enemyInfoDepthOrder = enemyInfo.SetDepth(enemyInfoDepthOrder);
            poolEnemyInfo.Remove(enemyInfo);

            enemyInfo.Init((Enemy)owner);
            enemyInfo.OnRelese += ReleseEnemyInfoBar;
            // Enemy bars are not shown here. Their alpha follows the enemy's health and selection.
            activeEnemyInfo.Add(enemyInfo);
        }
        else if (owner.PersonType == PersonType.Altar)
        {
            // The altar bar is the template object itself, so each call rebinds that single bar
            // rather than making a new one.
            altarHeroInfoTemplate.Init((AltarHero)owner);
        }
        else if (owner.PersonType == PersonType.Hero)
        {
            HeroInfoBar heroHeroInfoBar = poolHeroInfo.Count > 0 ? poolHeroInfo[0] : CreateInfoBar(heroInfoTemplate);
            poolHeroInfo.Remove(heroHeroInfoBar);

            heroHeroInfoBar.Init((Hero)owner);
            heroHeroInfoBar.OnRelese += ReleseHeroInfoBar;
            // The hero bar is not shown here; hero and ally bars handle their own visibility in
            // Init.
            activeHeroInfo.Add(heroHeroInfoBar);
        }
        else if (owner.PersonType == PersonType.Ally)
        {
            HeroAllyInfoBar heroAllyInfoBar = poolHeroAllyInfo.Count > 0 ? poolHeroAllyInfo[0] : CreateInfoBar(heroAllyInfoTemplate);
            poolHeroAllyInfo.Remove(heroAllyInfoBar);

            heroAllyInfoBar.Init((Ally)owner);
            heroAllyInfoBar.OnRelese += ReleseHeroAllyInfoBar;
            activeHeroAllyInfo.Add(heroAllyInfoBar);
        }
    }

    public void InitShopInfo(Building building)
    {
        // A new shop bar is cloned on every call and kept for the whole life of this control;
        // nothing here removes it.
        ShopInfoBar shopInfoBar = CreateInfoBar(shopInfoTemplate);
        shopInfoBar.Init(building);
        shopInfoBars.Add(shopInfoBar);
    }

    private T CreateInfoBar<T>(T template)
        where T : CachedMonoBehaviour
    {
        T infoBar = ((GameObject)Instantiate(template.gameObject)).GetComponent<T>();
        // The clone is placed under the template's grandparent, not its parent. Its transform is
        // then reset so that the bar's own positioning starts from a known state.
        infoBar.CachedTransform.parent = template.CachedTransform.parent.parent;
        infoBar.CachedTransform.position = Vector3.zero;
        infoBar.CachedTransform.rotation = Quaternion.identity;
        infoBar.CachedTransform.localScale = Vector3.one;

        return infoBar;
    }

    private void ReleseTitleInfoBar(TitleInfoBar infoBar)
    {
        // Each release handler unsubscribes itself, moves the bar from the active list back into
        // the pool, and makes it the candidate for the next request of that kind.
        infoBar.OnRelese -= ReleseTitleInfoBar;
        activeTitleInfo.Remove(infoBar);
        poolTitleInfo.Add(infoBar);
    }

    private void ReleseHeroInfoBar(HeroInfoBar infoBar)
    {
        infoBar.OnRelese -= ReleseHeroInfoBar;
        activeHeroInfo.Remove(infoBar);
        poolHeroInfo.Add(infoBar);
    }

    private void ReleseHeroAllyInfoBar(HeroAllyInfoBar infoBar)
    {
        infoBar.OnRelese -= ReleseHeroAllyInfoBar;
        activeHeroAllyInfo.Remove(infoBar);
        poolHeroAllyInfo.Add(infoBar);
    }

    private void ReleseEnemyInfoBar(EnemyInfoBar infoBar)
    {
        infoBar.OnRelese -= ReleseEnemyInfoBar;
        activeEnemyInfo.Remove(infoBar);
        poolEnemyInfo.Add(infoBar);
    }

    private void ReleseEnemyBossInfoBar(EnemyBossInfoBar infoBar)
    {
        infoBar.OnRelese -= ReleseEnemyBossInfoBar;
        activeEnemyBossInfo.Remove(infoBar);
        poolEnemyBossInfo.Add(infoBar);
    }
}
