/*
 * Keeps a static registry of routes by number and moves characters along a route's control points.
 * Awake registers each route, and routes numbered below 100 also become candidates for
 * GetRandomRouteNumber; OnDestroy removes them again. Point lookups return
 * ControlPoint.GetPosition, so each call adds fresh jitter. The nearest-point and skipping maths
 * use the points' stored, unjittered positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Route : CachedMonoBehaviour
{
    [SerializeField]
    private List<ControlPoint>      points = new List<ControlPoint>();
    [SerializeField]
    private int                     routeNumber = 1;

    private static readonly Dictionary<int, Route> routes = new Dictionary<int, Route>();
    private static readonly List<int> gameRouteNumbers = new List<int>();


    public static Route GetRoute(int route)
    {
        // An unknown number falls back to route 1, which must then be registered.
        return Route.routes.ContainsKey(route) ? Route.routes[route] : Route.routes[1];
    }

    public static int GetRandomRouteNumber(int lastNumber)
    {
        // At least one game route must exist; with exactly one it is returned even if it equals
        // lastNumber.
        if (Route.gameRouteNumbers.Count == 1)
        {
            return Route.gameRouteNumbers[0];
        }
        int random = lastNumber;
        // Redraws until the number differs, so with routes 1, 2 and 3 and lastNumber 2 the result
        // is 1 or 3.
        while (random == lastNumber)
        {
            random = Route.gameRouteNumbers[UnityEngine.Random.Range(0, Route.gameRouteNumbers.Count)];
        }
        return random;
    }

    public int GetCount()
    {
        return this.points.Count;
    }

    public Vector3 GetPoint(int index)
    {
        // Clamped into range, so index 7 on a five-point route gives point 4 and -1 gives point 0.
        return this.points[Mathf.Max(0, Mathf.Min(index, this.points.Count - 1))].GetPosition();
    }

    public bool GetPoint(out Vector3 point, int index)
    {
        if (index < 0)
        {
            index = 0;
        }
        // Past the end the last point is returned with false, which signals that the route is
        // finished.
        if (index >= this.points.Count)
        {
            point = this.points[this.points.Count - 1].GetPosition();
            return false;
        }
        point = this.points[index].GetPosition();
        return true;
    }

    /// <summary>
    /// Returns the end index of the segment nearest to pos, measuring to each segment end and, when
    /// the perpendicular foot lies inside the segment, to that foot. With points (0,0,0), (10,0,0),
    /// (10,0,10) and pos (5,0,1), the foot on the first segment is 1 unit away, so the result is 1.
    /// A zero-length segment gives a NaN projection, so only its end counts.
    /// </summary>
    public int GetNearestNextPoint(Vector3 pos)
    {
        int result = 1;
        float minSqrDistance = float.MaxValue;
        for (int i = 1; i < this.points.Count; i++)
        {
            Vector3 segmentStart = this.points[i - 1].Position;
            Vector3 segmentEnd = this.points[i].Position;
            Vector3 segment = segmentEnd - segmentStart;
            Vector3 toPos = pos - segmentStart;
            float segmentSqrLength = segment.sqrMagnitude;
            float projection = Vector3.Dot(toPos, segment) / segmentSqrLength;
            float sqrDistance = (pos - segmentEnd).sqrMagnitude;
            if (sqrDistance < minSqrDistance)
            {
                result = i;
                minSqrDistance = sqrDistance;
            }
            if (projection >= 0f && projection <= 1f)
            {
                Vector3 projectedPoint = segmentStart + projection * segment;
                sqrDistance = (pos - projectedPoint).sqrMagnitude;
                if (sqrDistance < minSqrDistance)
                {
                    result = i;
                    minSqrDistance = sqrDistance;
                }
            }
        }
        return result;
    }

    public void SkipPartOfRoute(Vector3 personPosition, float partOfRoute, out Vector3 nextPosition, out int indexPoint)
    {
        // Needs at least two points, since it reads the point before the nearest next one.
        int nearestNextPoint = this.GetNearestNextPoint(personPosition);
        // The angle is converted to radians; distance times its cosine is how far the person's
        // foot on the segment lies back from the next point.
        float angle = Vector3.Angle(this.points[nearestNextPoint - 1].Position - this.points[nearestNextPoint].Position, personPosition - this.points[nearestNextPoint].Position) * 3.1415927f / 180f;
        float distance = Vector3.Distance(personPosition, this.points[nearestNextPoint].Position);
        float projectedDistance = distance * Mathf.Cos(angle);
        if (nearestNextPoint == this.points.Count - 1)
        {
            indexPoint    = nearestNextPoint;
            nextPosition  = this.GetPoint(indexPoint);
        }
        else
        {
            float remaining = partOfRoute;
            Vector3 direction = (this.points[nearestNextPoint - 1].Position - this.points[nearestNextPoint].Position).normalized;
            Vector3 currentPosition = this.points[nearestNextPoint].Position + direction * projectedDistance;
            // Walks forward from the foot, spending partOfRoute leg by leg: with the foot 2 units
            // before point 3, partOfRoute 5 and a 10-unit leg to point 4, the result is index 4, 3
            // units past point 3.
            for (int i = nearestNextPoint; i < this.points.Count; i++)
            {
                distance = Vector3.Distance(this.points[i].Position, currentPosition);
                if (distance < remaining)
                {
                    remaining  -= distance;
                    currentPosition = this.points[i].Position;
                }
                else
                {
                    indexPoint    = i;
                    direction     = (this.points[i].Position - currentPosition).normalized;
                    nextPosition  = currentPosition + direction * remaining;
                    return;
                }
            }
            indexPoint    = this.points.Count - 1;
            nextPosition  = this.GetPoint(indexPoint);
        }
    }

    private void Awake()
    {
        // Route numbers must be unique among loaded routes, since Dictionary.Add throws on a
        // duplicate.
        Route.routes.Add(this.routeNumber, this);
        if (this.routeNumber < 100)
        {
            Route.gameRouteNumbers.Add(this.routeNumber);
        }
    }

    private void OnDestroy()
    {
        Route.routes.Remove(this.routeNumber);
        Route.gameRouteNumbers.Remove(this.routeNumber);
        this.points.Clear();
    }
}
