/*
 * In the "MainMenu" scene, it turns the car into a static display: audio is off, the rigidbody is
 * kinematic and most scripts are disabled. In other scenes, it rights a car that has stayed rolled
 * over for more than 2 seconds. It also offers a reset to the previous checkpoint.
 */
using UnityEngine;

public class VehicleProblemSolver : MonoBehaviour {
    
    private float vehicleUpsideDownTotalTime;


    private void Awake()
    {
        if (Application.loadedLevelName == "MainMenu")
        {
            MonoBehaviour[] scriptList = gameObject.GetComponentsInChildren<MonoBehaviour>();
            GameObject vehicleAudioList = transform.Find("VehicleAudioList").gameObject;
            vehicleAudioList.SetActive(false);

            transform.rigidbody.isKinematic = true;

            foreach (MonoBehaviour script in scriptList)
            {
                // The match is on type name. Only VehicleFeature and DecalManager stay enabled.
                // This script is among the children's components, so it disables itself and its
                // Update stops in the menu.
                if (script.GetType().ToString() != "VehicleFeature" && script.GetType().ToString() != "DecalManager")
                {
                    script.enabled = false;
                }
            }
        }
    }

    private void Update ()
    {
        DetectIfCarIsUpsideDown();
	}

    void DetectIfCarIsUpsideDown()
    {
        // eulerAngles.z is in [0, 360), so this matches a roll between 60 and 300 degrees. For
        // example, 90 counts, but 30 or 330 does not.
        if (Mathf.Abs(transform.rotation.eulerAngles.z) > 60 && Mathf.Abs(transform.rotation.eulerAngles.z) < 300)
        {
            vehicleUpsideDownTotalTime += Time.deltaTime;
            if (vehicleUpsideDownTotalTime > 2.0f)
            {
                // Pitch and yaw are kept, and only the roll is zeroed. The timer restarts.
                transform.rotation = Quaternion.Euler(new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0));
                vehicleUpsideDownTotalTime = 0.0f;
            }
        }
        else
        {
            // Any frame within the upright range resets the timer, so the 2 seconds must be
            // continuous.
            vehicleUpsideDownTotalTime = 0.0f;
        }
    }

    public void SetCarToCheckPointPos()
    {
        // In play mode, the car returns to LapEngine's previous checkpoint. Otherwise it goes to a
        // fixed position with no rotation.
        if (GameManager.Instance.PlayMode)
        {
            transform.rotation = LapEngine.Instance.GetPrevCheckPointRotation();
            transform.position = LapEngine.Instance.GetPrevCheckPointLocation();

            
         
        }
        else
        { 
            transform.rotation = Quaternion.identity;
            transform.position = new Vector3(145,22,-120);
            
        }
    }
   
}
