/*
 * Base component for stage unlock rules: Init binds the stage and parses values; IsDone reports
 * whether the rule is met.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class ConditionUnlockStage : MonoBehaviour
{
    protected StageSettings parentStage;

    public virtual ConditionType Type { get { return ConditionType.Stages; } }

    public abstract void Init(StageSettings episod, string[] serialization = null);
    public abstract bool IsDone();
}
