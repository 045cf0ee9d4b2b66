using UnityEngine;

/// <summary>
/// Контролирует DragAndDrop фильтр.
/// </summary>
public class DragAndDropFilter : MonoBehaviour
{
}
