/*
 * A spawn location keyed by route number, with a search for a free placement spot. Each instance
 * registers under its routeNumber in a static dictionary while it exists, and GetSpawnPoint looks
 * one up. GetSpawnPosition samples a spot around the point in the same way as NeutralSpawnPoint,
 * using the enemy list and InputManager's world grid.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Описывает точку спавна
/// </summary>
public class SpawnPoint : CachedMonoBehaviour
{
	#region Fields
	
	// коллекция точек спавна
	private static readonly Dictionary<int, SpawnPoint> spawnPoints = new Dictionary<int, SpawnPoint>();
	
	/// <summary>
	/// Key in the shared dictionary; two live points with the same number make Awake throw on Add.
	/// </summary>
	[SerializeField]
	private int routeNumber = 1;
	
	[SerializeField]
	private float placeRange = 3.5f;
	
	#endregion
	
	private void Awake()
	{
		spawnPoints.Add(this.routeNumber, this);
	}
	
	private void OnDestroy()
	{
		// Removes whatever point is registered under this number.
		spawnPoints.Remove(this.routeNumber);
	}
	
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.gray;
		Gizmos.DrawWireSphere(this.transform.position, this.placeRange);
	}
	
	/// <summary>
	/// Вернуть точку спавна
	/// </summary>
	public static SpawnPoint GetSpawnPoint(int route)
	{
		// Unknown routes fall back to route 1. For example, asking for route 3 when only 1 and 2
		// exist returns point 1. If route 1 is missing too, the indexer throws
		// KeyNotFoundException.
		return spawnPoints.ContainsKey(route) ? spawnPoints[route] : spawnPoints[1];
	}
	
	
	/// <summary>
	/// Square random candidate snapped to the grid. It is re-rolled while any enemy within 1.5 units
	/// is found, and returns when no enemy is that close, with no enemies, or after 20
	/// passes.
	/// </summary>
	public Vector3 GetSpawnPosition()
	{
		// Enemies are gathered once around the point, and every candidate in the loop is checked
		// against this fixed list.
		List<GamePerson> allInRange = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(this.Position, this.placeRange);

		// Offsets are uniform in a square: with placeRange 3.5, x and z each fall within 3.5 of
		// the point.
		Vector3 spawnPoint = new Vector3(this.Position.x + Random.Range(-this.placeRange, this.placeRange), this.Position.y, this.Position.z + Random.Range(-this.placeRange, this.placeRange));
		spawnPoint = this.GetPointOnGrid(spawnPoint);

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
	/// Returns the walkable neighbour's position if one is found, otherwise the cell's own
	/// position, and returns the raw point when it lies off the grid.
	/// </summary>
	private Vector3 GetPointOnGrid(Vector3 point)
	{
		Apex.WorldGeometry.Cell currentCell = SingletonMonoBehaviour<InputManager>.Instance.WorldGrid.GetCell(point);
		if (currentCell == null)
		{
			return point;
		}

		Apex.WorldGeometry.Cell walkableCell;
		if (SingletonMonoBehaviour<InputManager>.Instance.WorldGrid.TryGetWalkableNeighbour(currentCell, 0, 0, Apex.Common.AttributeMask.All, out walkableCell))
		{
			return walkableCell.position;
		}

		return currentCell.position;
	}
}
