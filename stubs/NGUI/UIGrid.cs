// Stand-in for NGUI (UIGrid): lays its children out in rows or columns of fixed-size cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>
	/// Cells per row (Horizontal) or column (Vertical); 0 means one unbroken line.
	/// </summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	/// <summary>
	/// When set, the grid lays its children out on the next Update.
	/// </summary>
	public bool repositionNow = false;

	protected virtual void Start()
	{
		Reposition();
	}

	protected virtual void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>
	/// The children laid out by the grid, in child order (inactive ones left out when hideInactive).
	/// </summary>
	public List<Transform> GetChildList()
	{
		Transform t = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf)
			{
				list.Add(child);
			}
		}
		return list;
	}

	public void AddChild(Transform trans)
	{
		AddChild(trans, true);
	}

	/// <summary>
	/// Makes `trans` a child of the grid and lays the grid out again.
	/// </summary>
	public void AddChild(Transform trans, bool sort)
	{
		if (trans == null)
		{
			return;
		}
		trans.parent = transform;
		Reposition();
	}

	/// <summary>
	/// Places child n at column n % maxPerLine and row n / maxPerLine (swapped for Vertical),
	/// going right by cellWidth and down by cellHeight.
	/// </summary>
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		int x = 0;
		int y = 0;
		for (int i = 0; i < list.Count; ++i)
		{
			Transform t = list[i];
			Vector3 pos = t.localPosition;
			float z = pos.z;
			if (arrangement == Arrangement.Horizontal)
			{
				t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
			}
			else
			{
				t.localPosition = new Vector3(cellWidth * y, -cellHeight * x, z);
			}
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
