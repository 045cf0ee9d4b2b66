/*
 * Unlocks a stage when a given previous normal stage is itself unlocked and has at least one star,
 * and the listed episodes together hold enough stars. Init takes, in order, the required stars,
 * the previous episode, the previous stage, and a dash-separated episode list.
 */
using ReadWriteCsv;
using System;
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;

[Serializable]
public class EpisodesConditionUnlockStage : ConditionUnlockStage
{
    public int amountStars;
    public int previousEpisode;
    public int previousStage;
    public List<int> episodes = new List<int>();

    #region Public properties
    public int CurrentStars
    {
        get
        {
            int stars = 0;
            // Sums stars over every stage of each listed episode, normal and bonus alike, so an
            // episode listed twice is counted twice.
            foreach (int episode in episodes)
            {
                List<StageInfo> stagesInfo = SingletonMonoBehaviour<AdventureModeManager>.Instance.GetStagesInfoByEpisod(episode);
                foreach (StageInfo stageInfo in stagesInfo)
                {
                    stars += stageInfo.StarsCount;
                }
            }
            return stars;
        }
    }
    #endregion

    #region Public methods

    public override void Init(StageSettings stage, string[] serialization = null)
    {
        this.parentStage = stage;
        if (serialization != null)
        {
            this.amountStars = Convert.ToInt32(serialization[0]);
            this.previousEpisode = Convert.ToInt32(serialization[1]);
            this.previousStage = Convert.ToInt32(serialization[2]);
            this.episodes.Clear();
            this.episodes.AddRange(serialization[3].Split('-').ToIntArray());
        }
    }

    public override ConditionType Type { get { return ConditionType.Episodes; } }

    public override bool IsDone()
    {
        // Checking the previous stage's own condition walks the unlock chain back stage by stage.
        // The previous stage must exist, or GetStageInfo throws.
        StageSettings previousStageSettings = SingletonMonoBehaviour<AdventureModeManager>.Instance.GetStageSettings(this.previousEpisode, this.previousStage, StageType.Normal);
        StageInfo stageInfo = SingletonMonoBehaviour<AdventureModeManager>.Instance.GetStageInfo(this.previousEpisode, this.previousStage, StageType.Normal);
        return previousStageSettings.ConditionUnlock.IsDone() && this.CurrentStars >= this.amountStars && stageInfo.StarsCount >= 1;
    }
    #endregion
}
