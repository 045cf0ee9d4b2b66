/*
 * Serializable record of one stage's episode, stage number, type and three star flags. The
 * constructor clamps episode to 1..7 and copies up to three star flags. The Episode and Stage
 * getters enforce a minimum of 1 and write the clamped value back into the field.
 */
using UnityEngine;
using System;
using System.Linq;

[Serializable]
public class StageInfo
{
    [SerializeField]
    private int episode;

    [SerializeField]
    private int stage;

    [SerializeField]
    private bool[] stars;

    [SerializeField]
    private StageType type;

    public StageInfo(int episode, int stage, StageType type,bool[] stars)
    {
        // Clamped to 1..7: 0 becomes 1 and 9 becomes 7.
        this.episode = Mathf.Min(Mathf.Max(1, episode), 7);
        this.stage = stage;

        this.stars = new bool[3];
        for (int i = 0; i < 3; i++)
        {
            // A null or short array is padded with false, and entries past the third are ignored.
            this.stars[i] = stars != null && stars.Length > i ? stars[i] : false;
        }

        this.type = type;
    }

    public int Episode
    {
        get
        {
            // Writing the clamped value back means serialized data holding 0 reads as 1 from then
            // on.
            return episode = Mathf.Max(1, episode);
        }
    }

    public int Stage
    {
        get
        {
            return stage = Mathf.Max(1, stage);
        }
    }

    public bool[] Stars
    {
        get
        {
            return stars ?? (stars = new bool[3]);
        }
    }

    public bool IsEqualsStars(bool[] gettedStars)
    {
        // Iterates over Stars' length, which is 3 after construction, so gettedStars needs at
        // least that many entries.
        for (int i = 0; i < Stars.Length; i++)
        {
            if (gettedStars[i] != Stars[i])
                return false;
        }
        return true;
    }

    public int StarsCount
    {
        get
        {
            int result = 0;
            // Counts the set flags in the field directly, without going through the Stars getter.
            foreach (var star in stars)
            {
                if (star) result++;
            }
            return result;
        }
    }

    public StageType Type
    {
        get
        {
            return type;
        }
    }
}
