/*
 * Branches on values in the mind's memory. In tests a variable according to type, picks trueBranch
 * or falseBranch, runs it through RunNode and takes its result as its own. A missing branch counts
 * as Success. The branches are expected among the selector's descendants, because Clone finds them
 * again by id in the copied children. Serialize writes the branch ids, but Deserialize leaves both
 * branches unset.
 */
using System;
using System.Collections.Generic;

public class Selector : Node
{
    public Node                     trueBranch;
    public Node                     falseBranch;
    public SelectorType             type = SelectorType.NullOrNot;
    public string                   variableName = string.Empty;
    public string                   anotherVariableName = string.Empty;


    public Selector()
    {
        this.name = "Selector. " + this.Id;
    }

    public override void Release()
    {
        // Branch references are cleared before the children are released, so none of them outlive
        // the release.
        this.trueBranch = null;
        this.falseBranch = null;
        base.Release();
    }

    public override void StartAction(Mind mind)
    {
        base.StartAction(mind);
    }

    public override NodeActionResult In(Mind mind)
    {
        switch (this.type)
        {
        // A type not listed here leaves the state from the previous tick.
        case SelectorType.NullOrNot:
            this.state = this.CheckObject(mind);
            break;
        case SelectorType.TrueFalse:
            this.state = this.CheckBool(mind);
            break;
        case SelectorType.Equals:
            this.state = this.CheckEquals(mind);
            break;
        case SelectorType.Contains:
            this.state = this.CheckContains(mind);
            break;
        }
        return this.state;
    }

    public override Node Clone()
    {
        Selector selector           = new Selector();
        this.CopyTo(selector);
        selector.type               = this.type;
        selector.variableName       = this.variableName;
        selector.anotherVariableName = this.anotherVariableName;
        // FindNodeById searches the copy, the selector itself first and then its children; a
        // branch that is not found becomes null.
        selector.trueBranch         = this.trueBranch  != null ? selector.FindNodeById(this.trueBranch.Id) : null;
        selector.falseBranch        = this.falseBranch != null ? selector.FindNodeById(this.falseBranch.Id) : null;
        return selector;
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
        data.Add("selectorType", (int)this.type);
        data.Add("variableName", this.variableName);
        data.Add("anotherVariableName", this.anotherVariableName);

        if (this.trueBranch != null)
        {
            data.Add("trueBranchNode", this.trueBranch.Id);
        }
        if (this.falseBranch != null)
        {
            data.Add("falseBranchNode", this.falseBranch.Id);
        }
        return SimpleJson.SimpleJson.SerializeObject(data);
    }

    public static Selector Deserialize(Dictionary<string, object> data)
    {
        Selector node           = new Selector();
        node.name               = data.ContainsKey("nodeName") ? data["nodeName"].ToString() : string.Empty;
        node.repeat             = (RepeatType)(data.ContainsKey("repeatType") ? Convert.ToInt32(data["repeatType"]) : 0);
        if (data.ContainsKey("nodeId"))
        {
            node.id             = data["nodeId"].ToString();
        }
        // Without selectorType the enum value 1 is used, not the field's initial NullOrNot.
        node.type               = (SelectorType)(data.ContainsKey("selectorType") ? Convert.ToInt32(data["selectorType"]) : 1);
        node.variableName       = data.ContainsKey("variableName") ? data["variableName"].ToString() : string.Empty; 
        node.anotherVariableName= data.ContainsKey("anotherVariableName") ? data["anotherVariableName"].ToString() : string.Empty; 
        return node;
    }

    protected override NodeActionResult RunNode(Node node, Mind mind)
    {
        if (node == null)
        {
            // A missing branch succeeds immediately without touching the mind's node lists.
            return NodeActionResult.Success;
        }
        return base.RunNode(node, mind);
    }

    private NodeActionResult CheckBool(Mind mind)
    {
        // Picks trueBranch when the stored bool is true, otherwise falseBranch.
        bool trueOrfalse = mind.Memory.GetItem<bool>(this.variableName);
        return this.RunNode(trueOrfalse ? this.trueBranch : this.falseBranch, mind);
    }

    private NodeActionResult CheckEquals(Mind mind)
    {
        object firstObj  = mind.Memory.GetItem(this.variableName);
        object secondObj = mind.Memory.GetItem(this.anotherVariableName);
        // Uses value equality, so two separately boxed equal numbers, such as two
        // boxed 5s, are equal.
        bool equals = object.Equals(firstObj, secondObj);
        return this.RunNode(equals ? this.trueBranch : this.falseBranch, mind);
    }

    private NodeActionResult CheckObject(Mind mind)
    {
        object obj = mind.Memory.GetItem(this.variableName);
        // Any non-null value, including false or 0, takes the true branch.
        return this.RunNode(obj == null ? this.falseBranch : this.trueBranch, mind);
    }

    private NodeActionResult CheckContains(Mind mind)
    {
        Node node = this.falseBranch;
        object obj;
        if ((obj = mind.Memory.GetItem(this.variableName)) != null)
        {
            // The type must be exactly List<GamePerson>; other collections and subclasses take the
            // false branch.
            if (obj.GetType() == typeof(List<GamePerson>))
            {
                // The second variable is cast to GamePerson and looked up in the list.
                GamePerson anotherVarible = (GamePerson)mind.Memory.GetItem(this.anotherVariableName);
                List<GamePerson> list = (List<GamePerson>)obj;
                node = ((list != null) && list.Contains(anotherVarible)? this.trueBranch : this.falseBranch);
            }
        }
        return this.RunNode(node, mind);
    }
}
