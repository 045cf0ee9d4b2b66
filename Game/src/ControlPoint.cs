/*
 * Marks a route point snapped onto the walkable world grid; Awake snaps its stored position once,
 * and GetPosition returns a jittered copy that is snapped again.
 */
using UnityEngine;
using Apex.WorldGeometry;
using Apex.Common;

public class ControlPoint : CachedMonoBehaviour
{
    [SerializeField]
    private float   randomRange = 3f;


    public Vector3 GetPosition()
    {
        Vector3 pos = this.Position;
        // Each axis moves independently by up to randomRange, so with 3 the point lands in a 6 by
        // 6 square before snapping.
        pos.x += UnityEngine.Random.Range(-this.randomRange, this.randomRange);
        pos.z += UnityEngine.Random.Range(-this.randomRange, this.randomRange);

        return this.GetPointOnFloor(pos);
    }

    private void OnDrawGizmos()
    {
        if (this.randomRange > 0f)
        {
            Gizmos.DrawSphere(this.transform.position, this.randomRange);
        }
        else
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(this.transform.position, 1f);
        }
    }

    private void Awake()
    {
        this.Position = this.GetPointOnFloor(this.Position);
    }

    private Vector3 GetPointOnFloor(Vector3 pos)
    {
        Cell cell = InputManager.Instance.WorldGrid.GetNearestWalkablePerimeterCell(pos, Vector3.zero, AttributeMask.All, false);
        // Without a walkable cell the point is kept as given.
        if (cell != null)
        {
            return cell.position;
        }
        return pos;
    }
}
