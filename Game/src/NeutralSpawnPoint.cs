/*
 * Marks a place where neutral units appear and hands out their routes. Each instance is in a
 * static list from Awake to OnDestroy, so GetSpawnPoints can return every live point. GetNextRoute
 * cycles through the assigned routes in order. GetSpawnPosition picks a random spot near the
 * point, snapping the first try to the walkable grid, and re-rolls while an enemy stands within
 * 1.5 units.
 */
using System.Collections.Generic;
using UnityEngine;

public class NeutralSpawnPoint : CachedMonoBehaviour
{
	/// <summary>
	/// Shared by all instances. GetSpawnPoints returns a copy via ToArray, so later registrations
	/// do not change an array already handed out.
	/// </summary>
	private static readonly List<NeutralSpawnPoint> spawnPoints = new List<NeutralSpawnPoint>();

	[SerializeField]
	private Route[] routes;
	
	/// <summary>
	/// Index of the route to hand out next; starts at 0.
	/// </summary>
	private int lastRouteIndex;
	
	/// <summary>
	/// Half the side of the square where positions are sampled, and the radius for the enemy query
	/// and the gizmo.
	/// </summary>
	[SerializeField]
	private float placeRange = 3.5f;
	
	private void Awake()
	{
		spawnPoints.Add(this);
	}

	private void OnDestroy()
	{
		spawnPoints.Remove(this);
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.gray;
		Gizmos.DrawWireSphere(this.transform.position, this.placeRange);
	}
	
	public static NeutralSpawnPoint[] GetSpawnPoints()
	{
		return spawnPoints.ToArray();
	}
	
	/// <summary>
	/// Round robin: with 3 routes, successive calls return routes 0, 1, 2, 0. An empty routes array
	/// makes the index lookup throw.
	/// </summary>
	public Route GetNextRoute()
	{
		Route route = this.routes[this.lastRouteIndex];
		
		this.lastRouteIndex = (this.lastRouteIndex + 1) % this.routes.Length;

		return route;
	}

	public Vector3 GetSpawnPosition()
	{
		List<GamePerson> allInRange = EnemyManager.Instance.GetEnemiesInRange(this.Position, this.placeRange);

		// x and z are each offset by up to placeRange in either direction; y keeps the point's own
		// height.
		Vector3 spawnPoint = new Vector3(this.Position.x + Random.Range(-this.placeRange, this.placeRange), this.Position.y, this.Position.z + Random.Range(-this.placeRange, this.placeRange));
		// Only this first candidate passes through GetPointOnGrid; the re-rolled candidates below
		// keep the point's y and are not snapped.
		spawnPoint = this.GetPointOnGrid(spawnPoint);

		// Any too-close enemy (under 1.5 units) triggers a new random candidate. A candidate with
		// no enemy that close ends the search. After 20 passes the current candidate is returned.
		for (int j = 0; j < 20; j++)
		{
			bool overlaps = false;
			foreach (GamePerson person in allInRange)
			{
				if (Vector3.Distance(person.Position, spawnPoint) < 1.5f)
				{
					overlaps = true;
					break;
				}
			}

			if (overlaps)
			{
				spawnPoint.x = this.Position.x + Random.Range(-this.placeRange, this.placeRange);
				spawnPoint.z = this.Position.z + Random.Range(-this.placeRange, this.placeRange);
				UnityDebugging.Debugging.DebugLog(new object[] { this.name, "Randomize spawn point", spawnPoint });
			}
			else
			{
				UnityDebugging.Debugging.DebugLog(new object[] { this.name, "Spawn at", spawnPoint });
				return spawnPoint;
			}
		}

		return spawnPoint;
	}
	
	/// <summary>
	/// Returns the walkable neighbour's position when the grid finds one, otherwise the cell's own
	/// position. A point that lies off the grid is returned unchanged.
	/// </summary>
	private Vector3 GetPointOnGrid(Vector3 point)
	{
		Apex.WorldGeometry.Cell currentCell = InputManager.Instance.WorldGrid.GetCell(point);
		if (currentCell == null)
		{
			return point;
		}

		Apex.WorldGeometry.Cell walkableCell;
		if (InputManager.Instance.WorldGrid.TryGetWalkableNeighbour(currentCell, 0, 0, Apex.Common.AttributeMask.All, out walkableCell))
		{
			return walkableCell.position;
		}

		return currentCell.position;
	}
}
