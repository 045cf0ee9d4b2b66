/*
 * Switches a target GameObject on or off as one tween parameter. Sample maps the factor through
 * the first curve. When ParameterType has the Active flag, a positive result picks To and zero or
 * below picks From.
 */
using System;
using System.Linq;

using UnityEngine;

public class ActiveTweening : TweeningParameter
{
    /// <summary>
    /// Типы GUI-параметров, которые используются в данном скрипте.
    /// </summary>
    private const Type SUPPORT_TYPES = Type.Active;

    [SerializeField]
    private GameObject target;
    [SerializeField]
    private bool from;
    [SerializeField]
    private bool to;

    public override Type SupportTypes
    {
        get { return Type.Active; }
    }

    public GameObject Target
    {
        get { return this.target; }
    }

    public bool From
    {
        get { return from; }
        set { from = value; }
    }

    public bool To
    {
        get { return to; }
        set { to = value; }
    }

    public override float Sample(float absolutFactor, bool isDone)
    {
        absolutFactor = tweenCurves[0].Evaluate(absolutFactor);

        if ((ParameterType & Type.Active) != 0)
            target.SetActive(absolutFactor > 0 ? to : from);

        // Returns the curve-mapped factor, not the raw input, so callers see the shaped value.
        return absolutFactor;
    }
}
