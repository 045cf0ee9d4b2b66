/// <summary>
/// Holds a name string, an untyped payload object and an integer priority, none of which can change
/// after construction. The two-argument constructor sets the priority to 0. The fields can only be
/// read back through the getters.
/// </summary>
public struct EmitItem
{
    private string emiteName;
    private object protoObject;
    private int priority;

    public EmitItem(string emiteName, object protoObject)
    {
        this.emiteName = emiteName;
        this.protoObject = protoObject;
        this.priority = 0;
    }

    public EmitItem(string emiteName, object protoObject, int priority)
    {
        this.emiteName = emiteName;
        this.protoObject = protoObject;
        this.priority = priority;
    }

    public string EmiteName
    {
        get
        {
            return emiteName;
        }
    }
    public object ProtoObject
    {
        get
        {
            return protoObject;
        }
    }
    public int Priority
    {
        get
        {
            return priority;
        }
    }
}
