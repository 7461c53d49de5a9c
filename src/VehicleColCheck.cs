using UnityEngine;

/// <summary>
/// The car body's trigger. It counts what the body overlaps, leaving out the car's own colliders
/// (same root) and the checkpoints, so DriftCalculation can tell a crash.
/// </summary>
public class VehicleColCheck : MonoBehaviour
{
    private int collisionCount;

    private void OnTriggerEnter(Collider other)
    {
        if (IsObstacle(other))
        {
            collisionCount++;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (IsObstacle(other) && collisionCount > 0)
        {
            collisionCount--;
        }
    }

    private bool IsObstacle(Collider other)
    {
        return other.transform.root != transform.root && other.GetComponent<CheckPoint>() == null;
    }

    public bool GetCollisionCheck()
    {
        return collisionCount > 0;
    }
}
