/*
 * Holds a behaviour tree built from JSON node strings and drives its top node. LoadTree parses
 * each string and creates a node instance through the matching type's Deserialize. A second pass
 * then links children and type-specific references by node Id. In is called repeatedly with a Mind
 * to start, tick and stop mainNode, Restart stops and resets it, and Release drops it. Clone wraps
 * mainNode.Clone() in a new Root, which AIAsset uses to hand out copies of a cached tree.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class Root
{
    /// <summary>
    /// Top of the tree; when it is null, In, Restart and Release do nothing to it.
    /// </summary>
    public Node mainNode;

    public Root()
    {
    }

    /// <summary>
    /// One tick starts mainNode when needed, runs it through In, and stops it once that call
    /// returns Success.
    /// </summary>
    public void In(Mind mind)
    {
        if (mainNode == null) return;
        // A non-repeating node is started only while its State is Initial.
        if (mainNode.repeat == RepeatType.None)
        {
            if (mainNode.State == NodeActionResult.Initial)
                mainNode.StartAction(mind);
        }
        else
        {
            // A repeating node is also started again when its State is Success, so it can run anew
            // after finishing.
            if (mainNode.State == NodeActionResult.Initial || mainNode.State == NodeActionResult.Success)
                mainNode.StartAction(mind);
        }
        // StopAction runs only on the tick whose In result is Success; other results leave the
        // node running.
        if (mainNode.In(mind) == NodeActionResult.Success)
            mainNode.StopAction(mind);
    }

    public void Restart(Mind mind)
    {
        if (mainNode == null) return;
        // Stopping first ends the running action before Reset is applied.
        mainNode.StopAction(mind);
        mainNode.Reset();
    }

    /// <summary>
    /// Releases mainNode if it is present and always clears the reference.
    /// </summary>
    public void Release()
    {
        if (mainNode != null)
            mainNode.Release();
        mainNode = null;
    }

    /// <summary>
    /// Builds a new Root whose mainNode comes from mainNode.Clone(), keeping null as null; this
    /// Root is left unchanged.
    /// </summary>
    public Root Clone()
    {
        Root root = new Root();
        root.mainNode = mainNode != null ? mainNode.Clone() : null;
        return root;
    }

    #region LoadTree
    /// <summary>
    /// Builds the tree in two passes over the strings. The first pass creates every node instance
    /// and indexes it by Id. The second resolves children and cross-references by looking those Ids
    /// up, which needs all instances to exist first. Null or empty input leaves mainNode untouched.
    /// </summary>
    public void LoadTree(string[] serializedNodes)
    {
        if (!serializedNodes.IsNullOrEmpty())
        {
            Dictionary<string, object> dicNode = new Dictionary<string, object>();
            for (int i = 0; i < serializedNodes.Length; i++)
            {
                // Each string is a JSON object whose nodeType field names the node class; strings
                // that parse to null or to an empty object are skipped.
                Dictionary<string, object> node = SimpleJson.SimpleJson.DeserializeObject<Dictionary<string , object>>(serializedNodes[i]);
                if (node != null && node.Count > 0)
                {
                    // nodeType must equal the type's name as given by typeof(...).ToString(), and
                    // a missing nodeType key throws KeyNotFoundException.
                    string nodeType = node["nodeType"].ToString();
                    if (nodeType.Equals(typeof(Animate).ToString()))
                    {
                        node.Add("instance", Animate.Deserialize(node));
                    }
                    else if (nodeType.Equals(typeof(Attack).ToString()))
                    {
                        node.Add("instance", Attack.Deserialize(node));
                    }
                    else if (nodeType.Equals(typeof(CheckPosition).ToString()))
                    {
                        node.Add("instance", CheckPosition.Deserialize(node));
                    }
                    else if (nodeType.Equals(typeof(ClearMemoryItem).ToString()))
                    {
                        node.Add("instance", ClearMemoryItem.Deserialize(node));
                    }
                    else if (nodeType.Equals(typeof(Detector).ToString()))
                    {
                        node.Add("instance", Detector.Deserialize(node));
                    }
                    else if (nodeType.Equals(typeof(MoveToPoint).ToString()))
                    {
                        node.Add("instance", MoveToPoint.Deserialize(node));
                    }
                    else if (nodeType.Equals(typeof(SelectWaypoint).ToString()))
                    {
                        node.Add("instance", SelectWaypoint.Deserialize(node));
                    }
                    else if (nodeType.Equals(typeof(Stand).ToString()))
                    {
                        node.Add("instance", Stand.Deserialize(node));
                    }
                    else if (nodeType.Equals(typeof(WaypointsPatrol).ToString()))
                    {
                        node.Add("instance", WaypointsPatrol.Deserialize(node));
                    }
                    else if (nodeType.Equals(typeof(Parallel).ToString()))
                    {
                        node.Add("instance", Parallel.Deserialize(node));
                    }
                    else if (nodeType.Equals(typeof(Randomizer).ToString()))
                    {
                        node.Add("instance", Randomizer.Deserialize(node));
                    }
                    else if (nodeType.Equals(typeof(Selector).ToString()))
                    {
                        node.Add("instance", Selector.Deserialize(node));
                    }
                    else if (nodeType.Equals(typeof(Sequencer).ToString()))
                    {
                        node.Add("instance", Sequencer.Deserialize(node));
                    }
                    else if (nodeType.Equals(typeof(SetValue).ToString()))
                    {
                        node.Add("instance", SetValue.Deserialize(node));
                    }
                    // Unrecognised node types get no instance and are left out of the tree; a
                    // repeated Id makes Add throw ArgumentException.
                    if (node.ContainsKey("instance"))
                    {
                        dicNode.Add((node["instance"] as Node).Id, node);
                    }
                }
            }

            // mainNode becomes the instance of the first entry enumerated from dicNode, or stays
            // null when no node was recognised.
            mainNode = null;
            if (dicNode.Count > 0)
            foreach (object item in dicNode.Values)
            {
                this.mainNode = ((item as Dictionary<string, object>)["instance"] as Node);
                break;
            }
            
            foreach (var pair in dicNode)
            {
                Dictionary<string, object> node = pair.Value as Dictionary<string, object>;

                if (node.ContainsKey("childs"))
                {
                    // childs holds Ids joined by '+'. For example, "a+b" appends node a and then
                    // node b to childs in that order. An Id with no indexed node throws
                    // KeyNotFoundException.
                    string[] childs = node["childs"].ToString().Split('+');
                    foreach (string childId in childs)
                    {
                        (node["instance"] as Node).childs.Add(((dicNode[childId]) as Dictionary<string, object>)["instance"] as Node);
                    }
                }
                // Only WaypointsPatrol and Selector need references beyond childs; the other
                // branches do nothing.
                string nodeType = node["nodeType"].ToString();
                if (nodeType.Equals(typeof(Animate).ToString()))
                {
                }
                else if (nodeType.Equals(typeof(Attack).ToString()))
                {
                }
                else if (nodeType.Equals(typeof(CheckPosition).ToString()))
                {
                }
                else if (nodeType.Equals(typeof(ClearMemoryItem).ToString()))
                {
                }
                else if (nodeType.Equals(typeof(Detector).ToString()))
                {
                }
                else if (nodeType.Equals(typeof(MoveToPoint).ToString()))
                {
                }
                else if (nodeType.Equals(typeof(SelectWaypoint).ToString()))
                {
                }
                else if (nodeType.Equals(typeof(Stand).ToString()))
                {
                }
                else if (nodeType.Equals(typeof(WaypointsPatrol).ToString()))
                {
                    WaypointsPatrol instance = node["instance"] as WaypointsPatrol;
                    // moveNode gives the Id of the MoveToPoint node this patrol uses; if that node
                    // is of another type, the as cast leaves move null.
                    if (node.ContainsKey("moveNode"))
                    {
                        instance.move = (dicNode[node["moveNode"].ToString()] as Dictionary<string, object>)["instance"] as MoveToPoint;
                    }
                }
                else if (nodeType.Equals(typeof(Parallel).ToString()))
                {
                }
                else if (nodeType.Equals(typeof(Randomizer).ToString()))
                {
                }
                else if (nodeType.Equals(typeof(Selector).ToString()))
                {
                    Selector instance = node["instance"] as Selector;
                    // trueBranchNode and falseBranchNode each hold a node Id and are resolved
                    // independently, so either branch may stay unset.
                    if (node.ContainsKey("trueBranchNode"))
                    {
                        instance.trueBranch = (dicNode[node["trueBranchNode"].ToString()] as Dictionary<string, object>)["instance"] as Node;
                    }
                    if (node.ContainsKey("falseBranchNode"))
                    {
                        instance.falseBranch = (dicNode[node["falseBranchNode"].ToString()] as Dictionary<string, object>)["instance"] as Node;
                    }
                }
                else if (nodeType.Equals(typeof(Sequencer).ToString()))
                {
                }
                else if (nodeType.Equals(typeof(SetValue).ToString()))
                {
                }
            }
            // The temporary JSON dictionaries are cleared once linking is done; linked nodes stay
            // reachable through mainNode.
            foreach (var pair in dicNode)
            {
                (pair.Value as Dictionary<string, object>).Clear();
            }
            dicNode.Clear();
        }
    }
    #endregion
}
