/*
 * Draws the minimap: a per-scene texture with points that follow the hero, enemies, bosses,
 * neutrals and blinking markers. On Start it subscribes to the hero, enemy and neutral spawn and
 * kill events, fixes the pivot on the ground plane, and picks the texture and scales for the
 * current scene. Points come from a per-type pool or are cloned from the matching template, and
 * they return to the pool when their owner is killed. Setting State raises OnChangeMapState and
 * shows the own points for My and Both, hiding them for Opponent. GetPosition turns a world
 * position into map coordinates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapManager : SingletonMonoBehaviour<MapManager>
{
    /// <summary>
    /// My shows only the player's own points, Opponent only the opponent's, and Both shows both;
    /// opponent points are switched by listeners of OnChangeMapState.
    /// </summary>
    public enum MapState
    {
        Opponent,
        My,
        Both
    }

    public enum PointType
    {
        Enemy,
        Boss,
        Hero,
        Neutral,
        Blinling
    }

    [SerializeField]
    private GameObject mapContainerBody;

    [SerializeField]
    private UITexture mapTexture;

    [SerializeField]
    private MapPoint[] templatesPoint;

    [SerializeField]
    private Transform pivotPoint;

    /// <summary>
    /// The pivot's world position with y set to zero, filled in Start. GetPosition measures offsets
    /// from it.
    /// </summary>
    private Vector3 pivotPosition;

    [SerializeField]
    private MapState state = MapState.My;

    private Dictionary<PointType, List<MapPoint>> poolPoints = new Dictionary<PointType, List<MapPoint>>();

    /// <summary>
    /// The world extent covered by the map on each axis, set per scene in InitMap.
    /// </summary>
    private Vector2 mapScale = new Vector2(180f, 180f);

    /// <summary>
    /// The map texture's size in UI units. The ratio realScale / mapScale converts world units to
    /// map units.
    /// </summary>
    private Vector2 realScale = new Vector2(256f, 256f);

    /// <summary>
    /// Points currently placed on the map. ShowPoints and HidePoints walk this list, and
    /// DestroyPoint searches it.
    /// </summary>
    private List<MapPoint> activePoints = new List<MapPoint>();

    public Transform PivotPoint
    {
        get
        {
            return pivotPoint;
        }
    }

    public Vector2 MapScale
    {
        get
        {
            return mapScale;
        }
    }

    public MapState State
    {
        get
        {
            return state;
        }
        set
        {
            // The field is set before the event fires, so listeners that read State already see
            // the new value.
            state = value;
            if (OnChangeMapState != null)
            {
                OnChangeMapState(value);
            }
            switch (value)
            {
                case MapState.My:
                case MapState.Both:
                    ShowPoints();
                    break;
                default:
                    HidePoints();
                    break;
            }
        }
    }

    public event Action<MapState> OnChangeMapState;

    public void ShowMap()
    {
        mapContainerBody.SetActive(true);
    }

    public void HideMap()
    {
        mapContainerBody.SetActive(false);
    }

    public void CreateHeroPoint(GamePerson owner)
    {
        MapPoint point = GetPoint(PointType.Hero);
        // Only hero points track rotation. A point created while the map shows the opponent starts
        // hidden.
        point.Init(owner.CachedTransform, true, false, State == MapState.Opponent);
        activePoints.Add(point);
    }

    public void CreateEnemyPoint(GamePerson owner)
    {
        MapPoint point = GetPoint((!(owner is EnemyBoss)) ? PointType.Enemy : PointType.Boss);
        point.Init(owner.CachedTransform, false, false, State == MapState.Opponent);
        activePoints.Add(point);
    }

    public void CreateNeutralPoint(GamePerson owner)
    {
        MapPoint point = GetPoint(PointType.Neutral);
        point.Init(owner.CachedTransform, false, false, State == MapState.Opponent);
        activePoints.Add(point);
    }

    public void CreateBlinkingPoint(GameObject owner)
    {
        MapPoint point = GetPoint(PointType.Blinling);
        point.Init(owner.transform, false, true, State == MapState.Opponent);
        activePoints.Add(point);
    }

    public void DestroyPoint(Transform owner, PointType type)
    {
        // Creates the pool list for this type if no point of the type was pooled before.
        if (!poolPoints.ContainsKey(type))
        {
            poolPoints.Add(type, new List<MapPoint>());
        }
        // Only the first point matching both type and owner is released. The loop breaks right
        // after the removal, so the foreach never continues over the changed list.
        foreach (MapPoint point in activePoints)
        {
            if (point.Type.Equals(type) && point.Target.Equals(owner))
            {
                activePoints.Remove(point);
                point.gameObject.SetActive(false);
                poolPoints[type].Add(point);
                break;
            }
        }
    }

    public Vector3 GetPosition(Transform targetObject)
    {
        return GetPosition(targetObject.position);
    }

    public Vector3 GetPosition(Vector3 positionTarget)
    {
        // Height is dropped, so only the ground-plane offset from the pivot counts.
        positionTarget.y = 0;
        Vector3 point = pivotPosition - positionTarget;
        // World x maps to map y and world z to negated map x, then each axis is scaled. With the
        // default scales, an offset of 18 in x and 0 in z gives map y = 18 × 256 / 180 = 25.6 and
        // map x = 0.
        point.y = point.x;
        point.x = -point.z;
        point.z = 0f;
        point.y *= realScale.y / mapScale.y;
        point.x *= realScale.x / mapScale.x;

        return point;
    }

    private void Start()
    {
        // Assigns the field, not the property, so no event fires and no points are shown or hidden
        // during start.
        state = MapState.My;
        HeroManager.OnHeroRespawned += CreateHeroPoint;
        // If the hero already exists, its point is made now; otherwise the point is made on spawn.
        // A respawn adds a point in either case.
        if (HeroManager.CurrentHero == null)
        {
            HeroManager.OnHeroSpawned += CreateHeroPoint;
        }
        else
        {
            CreateHeroPoint(HeroManager.CurrentHero);
        }
        HeroManager.OnHeroKilled += DestroyHeroPoint;
        EnemyManager.OnEnemySpawned += CreateEnemyPoint;
        EnemyManager.OnEnemyKilled += DestroyEnemyPoint;
        NeutralsManager.OnSpawnEnemy += CreateNeutralPoint;
        NeutralsManager.OnKillEnemy += DestroyNeutralPoint;
        // The pivot is read once, so moving pivotPoint later does not shift the map.
        pivotPosition = pivotPoint.position;
        pivotPosition.y = 0;
        mapTexture.mainTexture = null;
        InitMap();
    }

    private void InitMap()
    {
        // Scenes not listed keep the texture that Start cleared and the default 180 by 256 scales.
        switch (LoadingLevelManager.CurrentScene)
        {
            case Scenes.AdventureLevel1_summer:
            case Scenes.AdventureLevel1_winter:
                mapTexture.mainTexture = SingletonMonoBehaviour<AtlasesManager>.Instance.GetTexture(UITextures.Level_1);
                // For this scene, map y (from world x) is scaled by 193 / 160, and map x (from
                // world z) by 256 / 210.
                mapScale = new Vector2(210f, 160f);
                realScale = new Vector2(256f, 193f);
                break;
            case Scenes.AdventureLevel3_summer:
            case Scenes.AdventureLevel3_winter:
                mapTexture.mainTexture = SingletonMonoBehaviour<AtlasesManager>.Instance.GetTexture(UITextures.Level_3);
                mapScale = new Vector2(180f, 180f);
                realScale = new Vector2(256f, 256f);
                break;
            case Scenes.AdventureLevel4_summer:
            case Scenes.AdventureLevel4_winter:
                mapTexture.mainTexture = SingletonMonoBehaviour<AtlasesManager>.Instance.GetTexture(UITextures.Level_4);
                mapScale = new Vector2(180f, 180f);
                realScale = new Vector2(256f, 256f);
                break;
            case Scenes.AdventureLevel6_summer:
            case Scenes.AdventureLevel6_winter:
                mapTexture.mainTexture = SingletonMonoBehaviour<AtlasesManager>.Instance.GetTexture(UITextures.Level_6);
                mapScale = new Vector2(230f, 180f);
                realScale = new Vector2(256f, 193f);
                break;
            case Scenes.AdventureLevel7_summer:
            case Scenes.AdventureLevel7_winter:
                mapTexture.mainTexture = SingletonMonoBehaviour<AtlasesManager>.Instance.GetTexture(UITextures.Level_7);
                mapScale = new Vector2(180f, 180f);
                realScale = new Vector2(256f, 256f);
                break;
            case Scenes.AdventureLevel8_summer:
            case Scenes.AdventureLevel8_winter:
                mapTexture.mainTexture = SingletonMonoBehaviour<AtlasesManager>.Instance.GetTexture(UITextures.Level_8);
                mapScale = new Vector2(180f, 180f);
                realScale = new Vector2(256f, 256f);
                break;
            case Scenes.AdventureLevel9_summer:
            case Scenes.AdventureLevel9_winter:
                mapTexture.mainTexture = SingletonMonoBehaviour<AtlasesManager>.Instance.GetTexture(UITextures.Level_9);
                mapScale = new Vector2(180f, 180f);
                realScale = new Vector2(256f, 256f);
                break;
            case Scenes.AdventureLevel10_summer:
            case Scenes.AdventureLevel10_winter:
                mapTexture.mainTexture = SingletonMonoBehaviour<AtlasesManager>.Instance.GetTexture(UITextures.Level_10);
                mapScale = new Vector2(180f, 180f);
                realScale = new Vector2(256f, 256f);
                break;
            case Scenes.AdventureLevel11_summer:
            case Scenes.AdventureLevel11_winter:
                mapTexture.mainTexture = SingletonMonoBehaviour<AtlasesManager>.Instance.GetTexture(UITextures.Level_11);
                mapScale = new Vector2(180f, 180f);
                realScale = new Vector2(256f, 256f);
                break;
            case Scenes.Multiplayer:
                mapTexture.mainTexture = SingletonMonoBehaviour<AtlasesManager>.Instance.GetTexture(UITextures.Level_7);
                mapScale = new Vector2(180f, 180f);
                realScale = new Vector2(256f, 256f);
                break;
        }
        // The widget takes the realScale size chosen above, which is the range GetPosition scales
        // into.
        mapTexture.width = (int)realScale.x;
        mapTexture.height = (int)realScale.y;
        mapTexture.Update();
    }

    private void HidePoints()
    {
        foreach (MapPoint item in activePoints)
        {
            item.HidePoint();
        }
    }

    private void ShowPoints()
    {
        foreach (MapPoint item in activePoints)
        {
            item.ShowPoint();
        }
    }

    private MapPoint GetPoint(PointType type)
    {
        MapPoint point;
        // Pooled points are reused first; otherwise a point is cloned from a template with the
        // same Type.
        if (poolPoints.ContainsKey(type) && poolPoints[type].Count > 0)
        {
            point = poolPoints[type][0];
            poolPoints[type].RemoveAt(0);
        }
        else
        {
            point = (UnityEngine.Object.Instantiate(templatesPoint.Find((MapPoint templatePoint) => templatePoint.Type == type).gameObject) as GameObject).GetComponent<MapPoint>();
        }
        // Every point handed out is switched on and reset under the map body, whether pooled or
        // new. Init may hide it again.
        point.gameObject.SetActive(true);
        point.Parent = mapContainerBody.transform;
        point.LocalPosition = Vector3.zero;
        point.LocalScale = Vector3.one;
        return point;
    }

    private void DestroyHeroPoint(Hero hero)
    {
        DestroyPoint(hero.CachedTransform, PointType.Hero);
    }

    private void DestroyEnemyPoint(Enemy enemy)
    {
        Transform cachedTransform = enemy.CachedTransform;
        PointType type;
        // Bosses are released under Boss, matching the type CreateEnemyPoint gave them, so
        // DestroyPoint finds them.
        if (enemy is EnemyBoss)
        {
            type = PointType.Boss;
        }
        else
        {
            type = PointType.Enemy;
        }
        DestroyPoint(cachedTransform, type);
    }

    private void DestroyNeutralPoint(Enemy enemy)
    {
        DestroyPoint(enemy.CachedTransform, PointType.Neutral);
    }

    protected override void OnDestroy()
    {
        // Clears the texture reference and removes each static event handler added in Start.
        mapTexture.mainTexture = null;
        HeroManager.OnHeroRespawned -= CreateHeroPoint;
        HeroManager.OnHeroSpawned -= CreateHeroPoint;
        HeroManager.OnHeroKilled -= DestroyHeroPoint;
        EnemyManager.OnEnemySpawned -= CreateEnemyPoint;
        EnemyManager.OnEnemyKilled -= DestroyEnemyPoint;
        NeutralsManager.OnSpawnEnemy -= CreateNeutralPoint;
        NeutralsManager.OnKillEnemy -= DestroyNeutralPoint;
        base.OnDestroy();
    }
}
