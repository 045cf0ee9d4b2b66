/*
 * Runs a behaviour tree for one character. Each frame, unless inactive or paused, Update ticks the
 * root, which is obtained lazily from the AI asset. It then stops any node that had started
 * earlier but was not run in this tick. Nodes report to the mind through AddToActivatedNodes when
 * they start, AddCurrentNode each time they are run and RemoveFromActivatedNodes when they stop.
 * The mind also owns the memory that selectors read and the sensors they look up by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Mind : CachedMonoBehaviour
{
    [SerializeField]
    private AIAsset                       aiTree;
    [SerializeField]
    private Transform                     body;

    [SerializeField]
    private List<Sensor>                  sensors = new List<Sensor>();
    private Root                          root;
    private GamePersonAnimation           animator;
    private GamePerson                    avatar;
    private bool                          isPause;

    /// <summary>
    /// Becomes null after Release, so Memory returns null from then on.
    /// </summary>
    private FSMmemory                     memory = new FSMmemory();
    /// <summary>
    /// Nodes started and not yet stopped; AddToActivatedNodes keeps each node at most once.
    /// </summary>
    private readonly List<Node>           activatedNodes = new List<Node>();
    private readonly List<Node>           copyActivatedNodes = new List<Node>();
    /// <summary>
    /// Nodes run during the current tick; cleared at the end of every CheckActiveNodes.
    /// </summary>
    private readonly List<Node>           currentNodes = new List<Node>();

    public bool                           isActive = true;


    private Root RootInstance
    {
        get
        {
            return this.root ?? (this.root = this.aiTree.GetTreeRootInstance());
        }
    }

    public FSMmemory Memory
    {
        get
        {
            return this.memory;
        }
    }

    public GamePersonAnimation Animator
    {
        get
        {
            return this.animator ?? (this.animator = GetComponent<GamePersonAnimation>());
        }
    }

    public GamePerson Avatar
    {
        get
        {
            return this.avatar ?? (this.avatar = GetComponent<GamePerson>());
        }
    }

    public Transform Body
    {
        get
        {
            // Falls back to this object's own transform when no body is assigned.
            return this.body ?? (this.body = this.transform);
        }
    }

    private void Update()
    {
        if (!isActive || this.isPause)
        {
            return;
        }
        this.RootInstance.In(this);
        this.CheckActiveNodes();
    }

    public void Restart()
    {
        // Only a root that has already been built is restarted; before the first tick this does
        // nothing.
        if (this.root != null)
        {
            this.root.Restart(this);
        }
    }

    public Sensor GetSensor(string name)
    {
        foreach (Sensor sensor in this.sensors)
        {
            // Returns the first sensor whose name matches exactly, or null when none does.
            if (sensor.SensorName.Equals(name))
            {
                return sensor;
            }
        }
        return null;
    }

    public void AddToActivatedNodes(Node node)
    {
        if (!this.activatedNodes.Contains(node))
        {
            this.activatedNodes.Add(node);
        }
    }

    public void RemoveFromActivatedNodes(Node node)
    {
        this.activatedNodes.Remove(node);
    }

    public void AddCurrentNode(Node node)
    {
        if (!this.currentNodes.Contains(node))
        {
            this.currentNodes.Add(node);
        }
    }

    public void Release()
    {
        // Without its tree the mind has nothing to tick until it is started again.
        this.isActive       = false;
        this.aiTree         = null;
        if (this.memory != null)
        {
            this.memory.Clear();
        }
        this.memory         = null;
        this.activatedNodes.Clear();
        this.currentNodes.Clear();
        this.copyActivatedNodes.Clear();

        if (this.root != null)
        {
            this.root.Release();
        }
        this.root = null;
    }

    private void OnDestroy()
    {
        this.Release();
    }

    private void CheckActiveNodes()
    {
        // A copy is walked because StopAction removes nodes from activatedNodes while the loop
        // runs.
        this.copyActivatedNodes.Clear();
        this.copyActivatedNodes.AddRange(this.activatedNodes);
        for (int current = 0; current < this.currentNodes.Count; current++)
        {
            this.copyActivatedNodes.Remove(this.currentNodes[current]);
        }
        // Whatever remains was started earlier but skipped this tick, for example the children a
        // Parallel did not reach after a failure, and is stopped here.
        for (int activeNode = 0; activeNode < this.copyActivatedNodes.Count; activeNode++)
        {
            this.copyActivatedNodes[activeNode].StopAction(this);
        }
        this.currentNodes.Clear();
    }

    public void Resume()
    {
        this.isPause = false;
    }

    public void Pause()
    {
        this.isPause = true;
    }
}
