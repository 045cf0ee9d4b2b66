/*
 * Runs one randomly chosen child and takes its result. The choice is made in StartAction and kept
 * until the node is started again, so under the Default repeat mode the same child runs until it
 * succeeds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Randomizer : Node
{

    private int randomIndex;


    public Randomizer()
    {
        this.name = "Randomizer. " + this.Id;
    }

    public override void StartAction(Mind mind)
    {
        // Integer Range excludes its upper bound, so with 3 children the index is 0, 1 or 2.
        this.randomIndex = UnityEngine.Random.Range(0, this.childs.Count);
        base.StartAction(mind);
    }

    public override NodeActionResult In(Mind mind)
    {
        // With no children it succeeds without running anything or changing its state.
        if (this.childs.Count == 0)
        {
            return NodeActionResult.Success;
        }
        this.state = this.RunNode(this.childs[this.randomIndex], mind);
        return this.state;
    }

    public override void StopAction(Mind mind)
    {
        base.StopAction(mind);
    }

    public override Node Clone()
    {
        Randomizer randomizer = new Randomizer();
        this.CopyTo(randomizer);
        return randomizer;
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

    public static Randomizer Deserialize(Dictionary<string, object> data)
    {
        // As with the other nodes, only the name, repeat mode and id are restored.
        Randomizer node = new Randomizer();
        node.name       = data.ContainsKey("nodeName") ? data["nodeName"].ToString() : string.Empty;
        node.repeat     = (RepeatType)(data.ContainsKey("repeatType") ? Convert.ToInt32(data["repeatType"]) : 0);
        if (data.ContainsKey("nodeId"))
        {
            node.id     = data["nodeId"].ToString();
        }
        return node;
    }
}
