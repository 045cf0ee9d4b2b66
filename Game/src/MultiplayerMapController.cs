/*
 * Draws the opponent's persons on the minimap from events sent by the multiplayer mode manager.
 * Each person id maps to one point cloned from the template of its type. A create for a known id
 * replaces the old point, a destroy removes and destroys the point, and position updates move only
 * points already known. Points are destroyed rather than pooled. The controller follows the map
 * manager's state, showing opponent points for Opponent and Both and hiding them for My.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerMapController : CachedMonoBehaviour
{
    [SerializeField]
    private GameObject mapContainerBody;

    [SerializeField]
    private MultiplayerMapPoint[] templatesPoint;

    [SerializeField]
    private Transform pivotPoint;

    /// <summary>
    /// A scratch field reused by UpdatePositions for the dictionary lookup.
    /// </summary>
    private MultiplayerMapPoint tmpPoint;

    private Dictionary<long, MultiplayerMapPoint> activePoints = new Dictionary<long, MultiplayerMapPoint>();

    private void Start()
    {
        MultiplayerModeManager.OnOpponentPersonCreatedOnMap += CreatePerson;
        MultiplayerModeManager.OnOpponentPersonDestroyedOnMap += DestroyPerson;
        MultiplayerModeManager.OnOpponentPersonsPositionChangedOnMap += UpdatePositions;
        SingletonMonoBehaviour<MapManager>.Instance.OnChangeMapState += SwitchMap;
    }

    private void SwitchMap(MapManager.MapState state)
    {
        if ((state == MapManager.MapState.Both) || (state == MapManager.MapState.Opponent))
        {
            ShowPoints();
        }
        else
        {
            HidePoints();
        }
    }

    private void CreatePerson(PersonInfo person)
    {
        // A repeated create for an id replaces its point instead of failing on a duplicate key.
        if (activePoints.ContainsKey(person.id))
        {
            DestroyPerson(person);
        }
        MultiplayerMapPoint point = GetPoint(person.type);
        // A person whose type has no template gets no point and is not tracked, so later updates
        // and destroys for it are ignored.
        if (point == null)
        {
            return;
        }
        activePoints.Add(person.id, point);
        // A point starts hidden when the map shows only the player's own side.
        point.Init(person.position, SingletonMonoBehaviour<MapManager>.Instance.State == MapManager.MapState.My);
        point.UpdatePosition(person.position);
    }

    private void DestroyPerson(PersonInfo person)
    {
        MultiplayerMapPoint point;
        if (activePoints.TryGetValue(person.id, out point))
        {
            activePoints.Remove(person.id);
            UnityEngine.Object.Destroy(point.gameObject);
        }
    }

    private void UpdatePositions(PersonInfo[] persons)
    {
        foreach (PersonInfo item in persons)
        {
            if (activePoints.TryGetValue(item.id, out tmpPoint))
            {
                tmpPoint.UpdatePosition(item.position);
            }
        }
    }

    private MultiplayerMapPoint GetPoint(PersonType type)
    {
        GameObject template = null;
        // The loop does not stop at a match, so when several templates share a type, the last one
        // is used.
        foreach (MultiplayerMapPoint templatePoint in templatesPoint)
        {
            if (templatePoint.Type == type)
            {
                template = templatePoint.gameObject;
            }
        }
        if (template == null)
        {
            return null;
        }
        MultiplayerMapPoint point = (UnityEngine.Object.Instantiate(template) as GameObject).GetComponent<MultiplayerMapPoint>();
        point.Parent = mapContainerBody.transform;
        point.LocalPosition = Vector3.zero;
        point.LocalScale = Vector3.one;
        return point;
    }

    private void HidePoints()
    {
        foreach (MultiplayerMapPoint item in activePoints.Values)
        {
            item.Hide();
        }
    }

    private void ShowPoints()
    {
        foreach (MultiplayerMapPoint item in activePoints.Values)
        {
            item.Show();
        }
    }

    private void OnDestroy()
    {
        MultiplayerModeManager.OnOpponentPersonCreatedOnMap -= CreatePerson;
        MultiplayerModeManager.OnOpponentPersonDestroyedOnMap -= DestroyPerson;
        MultiplayerModeManager.OnOpponentPersonsPositionChangedOnMap -= UpdatePositions;
    }
}
