/*
 * Ticks all its children in order on every tick. The result is Failure once any child fails,
 * otherwise Running if any child runs, otherwise Success. With no children it succeeds.
 */
using System;
using System.Collections.Generic;

public class Parallel : Node
{
    public Parallel()
    {
        this.name = "Parallel. " + this.Id;
    }

    public override void StartAction(Mind mind)
    {
        base.StartAction(mind);
    }

    public override NodeActionResult In(Mind mind)
    {
        this.state = NodeActionResult.Success;
        for (int child = 0; child < this.childs.Count; child++)
        {
            Node node = this.childs[child];
            // After a failure the remaining children are not run this tick, so the mind stops any
            // of them that had been started.
            if (this.state != NodeActionResult.Failure)
            {
                NodeActionResult childState = this.RunNode(node, mind);
                if (childState == NodeActionResult.Running)
                {
                    this.state = NodeActionResult.Running;
                }
                if (childState == NodeActionResult.Failure)
                {
                    this.state = NodeActionResult.Failure;
                }
            }
        }
        return this.state;
    }

    public override void StopAction(Mind mind)
    {
        base.StopAction(mind);
    }

    public override Node Clone()
    {
        Parallel parallel = new Parallel();
        this.CopyTo(parallel);
        return parallel;
    }

    public override string Serialize()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // base.GetType() still returns the runtime type, so this writes the Parallel type name.
        data.Add("nodeType", base.GetType().ToString());
        data.Add("nodeName", this.name);
        data.Add("repeatType", (int)this.repeat);
        data.Add("nodeId", this.Id);
        string nodeChilds = string.Empty;
        foreach (Node node in this.childs)
        {
            // Child ids are joined with '+', so two children give "idA+idB"; the key is left out
            // when there are none.
            nodeChilds += node.Id + '+';
        }
        if (!nodeChilds.IsNullOrEmpty())
        {
            data.Add("childs", nodeChilds.TrimEnd(new char[] { '+' }));
        }
        return SimpleJson.SimpleJson.SerializeObject(data);
    }

    public static Parallel Deserialize(Dictionary<string, object> data)
    {
        // Only the node's own fields are read; children listed under childs are not linked here,
        // and without nodeId the id generated by the constructor stays.
        Parallel node   = new Parallel();
        node.name       = data.ContainsKey("nodeName") ? data["nodeName"].ToString() : string.Empty;
        node.repeat     = (RepeatType)(data.ContainsKey("repeatType") ? Convert.ToInt32(data["repeatType"]) : 0);
        if (data.ContainsKey("nodeId"))
        {
            node.id     = data["nodeId"].ToString();
        }
        return node;
    }
}
