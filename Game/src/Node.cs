/*
 * Base of the behaviour-tree nodes. A node holds its children, a repeat mode and the result of its
 * last run. Parents tick children through RunNode, which records the node with the mind as run
 * this tick and calls StartAction, In and StopAction according to the repeat mode. StartAction and
 * StopAction register and unregister the node with the mind, and StopAction turns an interrupted
 * Running result into Failure. Clone and CopyTo build deep copies that keep every id.
 */
using System;
using System.Collections.Generic;

public abstract class Node
{

    public List<Node>       childs = new List<Node>();
    public string           name;
    public RepeatType       repeat;

    protected string        id;
    protected NodeActionResult state;

    protected Node()
    {
    }

    public virtual void Reset()
    {
        this.state = NodeActionResult.None;
    }

    public virtual void Release()
    {
        foreach (Node child in this.childs)
        {
            child.Release();
        }
        this.childs.Clear();
    }

    public NodeActionResult State
    {
        get
        {
            return this.state;
        }
    }

    public string Id
    {
        get
        {
            // Built once from the current local time in the default format with slashes, spaces
            // and colons removed, so it depends on the culture and changes at most once per
            // second.
            return this.id.IsNullOrEmpty() ? (this.id = DateTime.Now.ToString().Replace("/", string.Empty).Replace(" ", string.Empty).Replace(":", string.Empty)) : this.id;
        }
    }

    public void TreeTraversal(Action<Node> action)
    {
        // A null action is skipped, but the walk still visits every child, parents before
        // children.
        if (action != null)
        {
            action(this);
        }
        for (int child = 0; child < this.childs.Count; child++)
        {
            this.childs[child].TreeTraversal(action);
        }
    }

    public Node FindNodeById(string nodeId)
    {
        // Compares the stored id depth first and returns the first match.
        if (this.id == nodeId)
        {
            return this;
        }
        for (int child = 0; child < this.childs.Count; child++)
        {
            Node node = this.childs[child].FindNodeById(nodeId);
            if (node != null)
            {
                return node;
            }
        }
        return null;
    }

    public abstract NodeActionResult In(Mind mind);

    public virtual void StartAction(Mind mind)
    {
        mind.AddToActivatedNodes(this);
    }

    public virtual void StopAction(Mind mind)
    {
        // A node stopped while running, for example by the mind after a skipped tick, is left
        // marked as failed.
        if (this.state == NodeActionResult.Running)
        {
            this.state = NodeActionResult.Failure;
        }
        mind.RemoveFromActivatedNodes(this);
    }

    public abstract Node Clone();

    public virtual Node CopyTo(Node node)
    {
        node.name       = this.name;
        node.repeat     = this.repeat;
        node.id         = this.id;
        node.state      = this.state;
        node.childs.Clear();
        // Children are cloned rather than shared and keep their ids, which Selector.Clone relies
        // on to find its branches in the copy.
        node.childs.Capacity = this.childs.Capacity;
        for (int child = 0; child < this.childs.Count; child++)
        {
            node.childs.Add(this.childs[child].Clone());
        }
        return node;
    }

    public abstract string Serialize();

    protected virtual NodeActionResult RunNode(Node node, Mind mind)
    {
        NodeActionResult nodeActionResult = NodeActionResult.None;
        mind.AddCurrentNode(node);
        switch (node.repeat)
        {
        case RepeatType.Default:
            // Default restarts a node that is fresh or has succeeded, but keeps running it without
            // a restart after a failure or while it runs.
            if (node.State == NodeActionResult.None || node.State == NodeActionResult.Success)
            {
                node.StartAction(mind);
            }
            nodeActionResult = node.In(mind);
            if (nodeActionResult == NodeActionResult.Success || nodeActionResult == NodeActionResult.Failure)
            {
                node.StopAction(mind);
            }
            break;
        case RepeatType.Forever:
            // Forever restarts the node on every tick, so a Sequencer under it begins again at its
            // first child each time.
            node.StartAction(mind);
            nodeActionResult = node.In(mind);
            if (nodeActionResult == NodeActionResult.Success || nodeActionResult == NodeActionResult.Failure)
            {
                node.StopAction(mind);
            }
            break;
        case RepeatType.None:
            // None runs a node to one finished result and then returns that result without running
            // it again.
            if (node.State == NodeActionResult.Success || node.State == NodeActionResult.Failure)
            {
                nodeActionResult = node.State;
            }
            else
            {
                if (node.state == NodeActionResult.None)
                {
                    node.StartAction(mind);
                }
                nodeActionResult = node.In(mind);
                if (nodeActionResult == NodeActionResult.Success || nodeActionResult == NodeActionResult.Failure)
                {
                    node.StopAction(mind);
                }
            }
            break;
        }
        return nodeActionResult;
    }
}
