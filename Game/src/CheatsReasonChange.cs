/*
 * Records a value change caused by a cheat, adding the cheat id to the base record's serialized
 * form.
 */
using ProtoSerializableClasses;

internal class CheatsReasonChange : ReasonChange
{
    private readonly string id;

    public CheatsReasonChange(int currentValue, int changeAmount, string id)
        : base(currentValue, changeAmount)
    {
        this.id = id;
    }

    public override string Serialize
    {
        // Joined with commas as type name, base serialized text, then id.
        get { return GetType() + "," + base.Serialize + "," + id; }
    }
}
