/*
 * Declares a panel holding a root move tween, a list of cursor entries, three labels and a current
 * target transform, with no behavior defined.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Object = UnityEngine.Object;

public class TalentTreeThingDescriptionControl : PanelControl
{
    [SerializeField]
    private TweenTransform rootMoveTween;

    [SerializeField]
    private List<CursorData> cursors;

    [SerializeField]
    private UILabel nameTitle;

    [SerializeField]
    private UILabel descriptionTitle;

    [SerializeField]
    private UILabel shortInfo;

    private Transform currentTarget;
}
