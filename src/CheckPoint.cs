using UnityEngine;

/// <summary>
/// One gate of the track, a child of LapEngine's "CheckPointList". Only the next gate and the
/// last passed one are active. The car's body passing the next gate moves both along; entering
/// the last passed gate again means the car drives the wrong way.
/// </summary>
public class CheckPoint : MonoBehaviour
{
    private int checkPointId;

    public int CheckPointId
    {
        get
        {
            return checkPointId;
        }

        set
        {
            checkPointId = value;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only the car's body trigger counts, not its wheels or other colliders.
        if (other.GetComponent<VehicleColCheck>() == null)
        {
            return;
        }

        LapEngine lapEngine = LapEngine.Instance;

        if (checkPointId == lapEngine.RightCheckpoint)
        {
            PassCheckPoint(lapEngine);
        }
        else if (checkPointId == lapEngine.WrongWayCheckPoint)
        {
            // CorrectWayCheckPoint is the gate the car must pass to be on course: normally the
            // next one, after driving back through the last passed gate that gate itself. Gates
            // face the way to drive (the respawn pose), so only moving against the gate is
            // driving backwards; a car put back on the gate by a reset is not.
            if (Vector3.Dot(other.attachedRigidbody.velocity, transform.forward) < 0f)
            {
                lapEngine.CorrectWayCheckPoint = checkPointId;
                lapEngine.StartCoroutine(lapEngine.BeginFadeOfWrongWay());
            }
            else
            {
                // Passed forward again: back on course, and nothing is counted twice.
                lapEngine.CorrectWayCheckPoint = lapEngine.RightCheckpoint;
            }
        }
    }

    /// <summary>
    /// This gate becomes the last passed one (the respawn point) and the gate after it the next
    /// one. Gate 0 is the start/finish line; on a track that is not a loop the last gate is the
    /// finish and the race ends there.
    /// </summary>
    private void PassCheckPoint(LapEngine lapEngine)
    {
        AudioManager.Instance.PlayCheckpointPass();

        lapEngine.DeActivateArrows(lapEngine.WrongWayCheckPoint);
        lapEngine.WrongWayCheckPoint = checkPointId;

        if (lapEngine.NotLoop && checkPointId == lapEngine.CheckPointArrayList.Count - 1)
        {
            // No gate follows the finish, so this one goes off too and cannot count again.
            lapEngine.DeActivateArrows(checkPointId);
            lapEngine.IncreaseTheLap();
            return;
        }

        lapEngine.RightCheckpoint = (checkPointId + 1) % lapEngine.CheckPointArrayList.Count;
        lapEngine.CorrectWayCheckPoint = lapEngine.RightCheckpoint;
        lapEngine.ActivateArrows(lapEngine.RightCheckpoint);

        if (checkPointId == 0)
        {
            lapEngine.IncreaseTheLap();
        }
    }
}
