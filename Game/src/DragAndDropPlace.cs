/*
 * Exposes an owner object for drop lookups and reports availability from a separately assigned
 * target.
 */
using UnityEngine;

/// <summary>
/// Контролирует DragAndDrop цель.
/// </summary>
public class DragAndDropPlace : MonoBehaviour, IDragAndDropTarget
{
    [SerializeField]
    private GameObject owner;

    [SerializeField]
    private MonoBehaviour target;

    public GameObject Owner
    {
        get { return owner; }
    }

    public bool IsAvailable
    {
        // False when the target is missing or does not implement IDragAndDropTarget.
        get { return target is IDragAndDropTarget && (target as IDragAndDropTarget).IsAvailable; }
    }
}
