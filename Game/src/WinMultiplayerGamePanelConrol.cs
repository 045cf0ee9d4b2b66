/*
 * Victory panel for multiplayer. When an end-game result exists, Show compares the stored rank
 * with the new one, animates the rank progress bar, and then stores the new rank values in
 * PlayersManager. The coroutines read MultiplayerModeManager.EndGameResult again when they finish,
 * and Hide and OnDestroy stop them.
 */
using System.Collections;
using ProtoSerializableClasses;
using UnityEngine;

public class WinMultiplayerGamePanelConrol : PanelControl
{
    private static EventDelegate.Callback pr;

    [SerializeField]
    private UIButton cancelBtn;
    [SerializeField]
    private TweensPlayer    newRankEffect;
    [SerializeField]
    private UILabel         rankLbl;
    [SerializeField]
    private GameObject      newRankLbl;
    [SerializeField]
    private UIProgressBar   rankPrg;
    [SerializeField]
    private UILabel         winsCountLbl;

    protected override void Init()
    {
        base.Init();

        cancelBtn.onClick.Add(new EventDelegate(() => { SingletonMonoBehaviour<GameManager>.Instance.OpenMenu(); }));
    }

    public override void Show()
    {
        base.Show();

        if (SingletonMonoBehaviour<MultiplayerModeManager>.Instance.EndGameResult != null)
        {
            InProtoYouAreWin result = SingletonMonoBehaviour<MultiplayerModeManager>.Instance.EndGameResult;

            // A higher rank number than the stored one counts as a new rank.
            if (PlayersManager.MultiplayerRank < result.currentMultiplayerRank)
            {
                newRankLbl.SetActive(true);

                // Started by name; its code up to the first yield runs here, before the label and
                // rank are overwritten below.
                StartCoroutine("EffectNewRank");
            }
            else
            {
                newRankLbl.SetActive(false);
            }

            // The bar shows filled progress, so remaining-percent values are inverted: 0.8
            // remaining becomes 0.2 filled.
            StartCoroutine(EffectRankProgress(1 - PlayersManager.MultiplayerPercentToNextRank, 1 - result.percentToNextRank));
           
            rankLbl.text = result.currentMultiplayerRank.ToString();
            winsCountLbl.text = SingletonMonoBehaviour<PlayersManager>.Instance.MultiplayerModeGamesWinned.ToString();

            PlayersManager.MultiplayerRankRatePercent = result.rankRatePercent;
            PlayersManager.MultiplayerRank = result.currentMultiplayerRank;
        }
    }

    private IEnumerator EffectNewRank()
    {
        rankLbl.text = PlayersManager.MultiplayerRank.ToString();

        newRankEffect.PlayForward();

        yield return new WaitForSeconds(0.5F);

        PlayersManager.MultiplayerRank = SingletonMonoBehaviour<MultiplayerModeManager>.Instance.EndGameResult.currentMultiplayerRank;
        rankLbl.text = PlayersManager.MultiplayerRank.ToString();
    }

    private IEnumerator EffectRankProgress(float before, float after)
    {
        // When the new fill is lower than the old one, the animation starts from empty instead of
        // running backwards.
        if (before > after)
        {
            before = 0;
        }

        // Both values use the first frame's deltaTime. At 0.02 s, 50 frames step 0.01 each from
        // 0.2 toward 0.7, ending at 0.69.
        float delta = (after - before) * Time.deltaTime;
        int frames = (int)(1 / Time.deltaTime);

        for (int i = 0; i < frames; ++i)
        {
            rankPrg.value = before + (i * delta);

            yield return null;
        }

        // Stored only once the loop completes, so stopping the coroutine early leaves the old
        // percent in place.
        PlayersManager.MultiplayerPercentToNextRank = SingletonMonoBehaviour<MultiplayerModeManager>.Instance.EndGameResult.percentToNextRank;
    }

    public override void Hide()
    {
        base.Hide();

        StopAllCoroutines();
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }
}
