/*
 * Unlocks a stage once every listed stage has at least its required number of stars. Init parses
 * four parallel dash-separated columns, holding episodes, stages, types and required stars, into
 * one entry per position. An empty list passes.
 */
using ReadWriteCsv;
using System;
using System.Collections.Generic;
using UnityDebugging;
using UnityEngine;

using Random = UnityEngine.Random;

[Serializable]
public class StagesConditionUnlockStage : ConditionUnlockStage
{
    /// <summary>
    /// One required stage; it defaults to normal stage 1 of episode 1 needing one star.
    /// </summary>
    [Serializable]
    public class StageConditionContainer
    {
        public int episode;
        public int stage;
        public StageType type;
        public int amountStars;

        public StageConditionContainer()
        {
            this.episode = 1;
            this.stage = 1;
            this.type = StageType.Normal;
            this.amountStars = 1;
        }
    }

    public List<StageConditionContainer> stages = new List<StageConditionContainer>();

    /// <summary>
    /// Gets the type.
    /// </summary>
    /// <value>The type.</value>
    public override ConditionType Type { get { return ConditionType.Stages; } }

    /// <summary>
    /// Init the specified episod and serialization.
    /// </summary>
    /// <param name="episod">Episod.</param>
    /// <param name="serialization">Serialization.</param>
    public override void Init(StageSettings episod, string[] serialization = null)
    {
        this.parentStage = episod;
        // An empty first column adds no entries. The entry count comes from the first column, so
        // shorter other columns throw. Entries are appended, not replaced. Example: "1-2", "3-1",
        // "Normal-Bonus" and "2-1" require two stars on normal 1-3 and one on bonus 2-1.
        if (serialization != null && !serialization[0].IsNullOrEmpty())
        {
            for (int index = 0; index < serialization[0].Split('-').Length; index++)
            {
                StageConditionContainer container = new StageConditionContainer();
                container.episode = Convert.ToInt32(serialization[0].Split('-')[index]);
                container.stage = Convert.ToInt32(serialization[1].Split('-')[index]);
                // An unknown type name is logged and keeps the container's Normal default.
                switch (serialization[2].Split('-')[index])
                {
                    case "Normal":
                        container.type = StageType.Normal;
                        break;
                    case "Bonus":
                        container.type = StageType.Bonus;
                        break;
                    default:
                        Debugging.DebugLogError("StagesConditionUnlockStage", "Init( episod, serialization )", "Unsupport stage condition type -", serialization[2]);
                        break;
                }
                container.amountStars = Convert.ToInt32(serialization[3].Split('-')[index]);
                this.stages.Add(container);
            }
        }
    }

    /// <summary>
    /// Determines whether this instance is done.
    /// </summary>
    /// <returns><c>true</c> if this instance is done; otherwise, <c>false</c>.</returns>
    public override bool IsDone()
    {
        // Returns false at the first entry short of stars. Each referenced stage must exist, or
        // GetStageInfo throws.
        foreach (StageConditionContainer container in this.stages)
        {
            StageInfo stageGetted = SingletonMonoBehaviour<AdventureModeManager>.Instance.GetStageInfo(container.episode, container.stage, container.type);
            if (stageGetted.StarsCount < container.amountStars)
                return false;
        }
        return true;
    }
}
