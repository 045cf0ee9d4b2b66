/*
 * Holds one map chest's settings: the stage it depends on, the stars needed there, and whether it
 * has been opened. IsDone asks the adventure mode manager for that stage's star count. Serialize
 * writes the id and the opened flag joined by '%', the form MapChestsManager reads back.
 */
using System;
using UnityEngine;

[Serializable]
public class Chest
{
    public string id;

    public int targetEpisode;

    public int targetStage;

    public StageType targetType;

    public int amountStars;

    private bool isOpened;

    [NonSerialized]
    private bool isShow;

    public Chest()
    {
        this.id = string.Empty;
        this.targetEpisode = 0;
        this.targetStage = 0;
        this.targetType = StageType.Bonus;
        this.amountStars = 0;
        this.isOpened = false;
    }

    public bool IsOpened
    {
        get
        {
            return this.isOpened;
        }
    }

    public bool IsDone
    {
        get
        {
            return SingletonMonoBehaviour<AdventureModeManager>.Instance.GetStageInfo(this.targetEpisode, this.targetStage, this.targetType).StarsCount >= this.amountStars;
        }
    }

    public void SetState(bool isOpened)
    {
        this.isOpened = isOpened;
    }

    public string Serialize()
    {
        return this.id + "%" + this.isOpened.ToString();
    }
}
