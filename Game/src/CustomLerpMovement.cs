/*
 * Moves the rigidbody 30% of the way toward a target each frame; MoveTo shifts the target by an
 * offset, and the target starts at the current position.
 */
using UnityEngine;

public class CustomLerpMovement : CachedMonoBehaviour
{
    private Vector3? targetPosition;

    private Vector3? TargetPosition
    {
        get
        {
            return targetPosition = targetPosition ?? Position;
        }
    }

    private void Update()
    {
        CachedRigidbody.MovePosition(Vector3.Lerp(Position, TargetPosition.Value, 0.3f));
    }

    public void MoveTo(Vector3 direction)
    {
        // If no target exists yet, the nullable addition yields null and the offset is dropped;
        // TargetPosition then restarts from the current position.
        targetPosition = targetPosition + direction;
    }

    public void Stop()
    {
        if (!CachedRigidbody.isKinematic)
        {
            targetPosition = Position;
            CachedRigidbody.velocity = Vector3.zero;
        }
    }
}
