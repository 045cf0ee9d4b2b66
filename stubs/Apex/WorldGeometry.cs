// Stand-in for Apex Path (Apex.WorldGeometry: IGrid, Cell, GridManager, HeightMapManager, DynamicObstacle): one open, walkable, flat grid; queries answer the position asked.
using System.Collections.Generic;
using Apex.Common;
using UnityEngine;

namespace Apex.WorldGeometry
{
	/// <summary>
	/// A grid cell; position is its world position.
	/// </summary>
	public class Cell
	{
		public Cell(Vector3 position)
		{
			this.position = position;
		}

		public Vector3 position { get; private set; }
	}

	public interface IGrid
	{
		Cell GetCell(Vector3 position);

		Cell GetNearestWalkableCell(Vector3 position, Vector3 inRelationTo, bool requireWalkableFromPosition, int maxCellDistance, AttributeMask requesterAttributes);

		Cell GetNearestWalkablePerimeterCell(Vector3 position, Vector3 direction, AttributeMask requesterAttributes, bool adjustPositionToHeight);

		bool TryGetWalkableNeighbour(Cell cell, int dx, int dz, AttributeMask requesterAttributes, out Cell neighbour);
	}

	/// <summary>
	/// Open ground without bounds or blocked cells: every point is a walkable cell of its own.
	/// </summary>
	internal sealed class OpenGrid : IGrid
	{
		private readonly float cellSize;

		public OpenGrid(float cellSize)
		{
			this.cellSize = cellSize;
		}

		public Cell GetCell(Vector3 position)
		{
			return new Cell(position);
		}

		public Cell GetNearestWalkableCell(Vector3 position, Vector3 inRelationTo, bool requireWalkableFromPosition, int maxCellDistance, AttributeMask requesterAttributes)
		{
			return new Cell(position);
		}

		public Cell GetNearestWalkablePerimeterCell(Vector3 position, Vector3 direction, AttributeMask requesterAttributes, bool adjustPositionToHeight)
		{
			return new Cell(position);
		}

		public bool TryGetWalkableNeighbour(Cell cell, int dx, int dz, AttributeMask requesterAttributes, out Cell neighbour)
		{
			if (cell == null)
			{
				neighbour = null;
				return false;
			}

			var position = cell.position;
			position.x += dx * cellSize;
			position.z += dz * cellSize;
			neighbour = new Cell(position);
			return true;
		}
	}

	/// <summary>
	/// Hands out the grid covering a position. Dispose drops the grids; the next request makes them anew.
	/// </summary>
	public class GridManager
	{
		private const float CELL_SIZE = 1f;

		private static GridManager current;

		private readonly List<IGrid> grids = new List<IGrid>();

		public static GridManager instance
		{
			get
			{
				return current ?? (current = new GridManager());
			}
		}

		public IGrid GetGrid(Vector3 position)
		{
			if (grids.Count == 0)
				grids.Add(new OpenGrid(CELL_SIZE));

			return grids[0];
		}

		public void Dispose()
		{
			grids.Clear();
			if (current == this)
				current = null;
		}
	}

	/// <summary>
	/// Holds the height maps of the loaded level. The stand-in's ground is flat, so none are ever registered.
	/// </summary>
	public class HeightMapManager
	{
		private static HeightMapManager current;

		private readonly List<object> heightMaps = new List<object>();

		public static HeightMapManager instance
		{
			get
			{
				return current ?? (current = new HeightMapManager());
			}
		}

		public void Dispose()
		{
			heightMaps.Clear();
			if (current == this)
				current = null;
		}
	}

	/// <summary>
	/// Marks an object as an obstacle for other units while enabled. The open grid routes straight, so it only keeps its enabled state.
	/// </summary>
	public class DynamicObstacle : MonoBehaviour
	{
	}
}
