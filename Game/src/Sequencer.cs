/*
 * Runs its children one after another, advancing at most one child per tick. StartAction resets
 * the position to the first child. The node reports Running until its last child succeeds and then
 * reports Success. A child that fails is run again on the next tick while the sequencer still
 * reports Running.
 */
using System;
using System.Collections.Generic;

public class Sequencer : Node
{
    private int index;

    public Sequencer()
    {
        this.name = "Sequencer. " + this.Id;
    }

    public override void StartAction(Mind mind)
    {
        this.index = 0;
        base.StartAction(mind);
    }

    public override NodeActionResult In(Mind mind)
    {
        if (this.childs.Count == 0)
        {
            this.state = NodeActionResult.Success;
            return this.state;
        }
        // With three children that each succeed at once, ticks one and two return Running and tick
        // three returns Success.
        if (this.RunNode(this.childs[this.index], mind) == NodeActionResult.Success)
        {
            this.index++;
            if (this.index == this.childs.Count)
            {
                this.state = NodeActionResult.Success;
                return this.state;
            }
        }
        // A failed or running child leaves index unchanged.
        this.state = NodeActionResult.Running;
        return this.state;
    }

    public override void StopAction(Mind mind)
    {
        base.StopAction(mind);
    }

    public override Node Clone()
    {
        Sequencer sequencer = new Sequencer();
        this.CopyTo(sequencer);
        return sequencer;
    }

    public override string Serialize()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("nodeType", base.GetType().ToString());
        data.Add("nodeName", this.name);
        data.Add("repeatType", (int)this.repeat);
        data.Add("nodeId", this.Id);
        string nodeChilds = string.Empty;
        foreach (Node node in this.childs)
        {
            nodeChilds += node.Id + '+';
        }
        if (!nodeChilds.IsNullOrEmpty())
        {
            data.Add("childs", nodeChilds.TrimEnd(new char[] { '+' }));
        }
        return SimpleJson.SimpleJson.SerializeObject(data);
    }

    public static Sequencer Deserialize(Dictionary<string, object> data)
    {
        Sequencer node  = new Sequencer();
        node.name       = data.ContainsKey("nodeName") ? data["nodeName"].ToString() : string.Empty;
        node.repeat     = (RepeatType)(data.ContainsKey("repeatType") ? Convert.ToInt32(data["repeatType"]) : 0);

        if (data.ContainsKey("nodeId"))
        {
            node.id     = data["nodeId"].ToString();
        }
        return node;
    }
}
