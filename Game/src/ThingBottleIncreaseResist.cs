/*
 * Using this bottle on a living hero adds a timed resist increase and removes the bottle. Init
 * reads duration from column 10 and percentage from column 11. Both description texts insert
 * percentage times 100 as {0} and duration as {1}, so 0.25 and 8 show as 25 and 8.
 */
using ReadWriteCsv;
using UnityEngine;

public class ThingBottleIncreaseResist : ThingBottle
{
    [SerializeField] float duration;
    [SerializeField] float percentage;

    public override string Description
    {
        get
        {
            return string.Format(base.Description, percentage * 100, duration);
        }
    }

    public override string ShortInfo
    {
        get
        {
            return string.Format(base.ShortInfo, percentage * 100, duration);
        }
    }

    public override void Run(Hero owner)
    {
        if (owner.IsDeath)
            return;

        owner.AddEffect(new EffectIncreaseResist(duration, percentage));
        owner.RemoveThing(this);
        base.Run(owner);
    }

    public override void Init(CsvRow row)
    {
        base.Init(row);
        duration = Helper.ConvertToFloat(row[10]);
        percentage = Helper.ConvertToFloat(row[11]);
    }
}
