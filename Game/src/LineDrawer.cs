using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Скрипт отрисовки линий между точками в редакторе
/// </summary>
public class LineDrawer : CachedMonoBehaviour
{
	[SerializeField]
	private List<Transform> points;
	
	/// <summary>
	/// Editor-only gizmo that joins consecutive points. Fewer than two points draws nothing.
	/// </summary>
	private void OnDrawGizmos()
	{
		for (int i = 1; i < this.points.Count; i++)
		{
			Gizmos.DrawLine(this.points[i-1].transform.position, this.points[i].transform.position);
		}
	}
}
