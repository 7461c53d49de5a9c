// Stand-in for the vehicle physics package's CarMain (on "MAIN", whose children are the cars): the driver's input and the active car.
using UnityEngine;

public class CarMain : MonoBehaviour
{
    public static float userForwardValue;
    public static float userSteerValue;
    public static float userHandbrakeValue;

    public int startupCar;
    // Forward speed (m/s) and gear of the active car, kept up to date by its CarControl.
    public float SpeedMS;
    public string carGear = "N";

    static CarMain()
    {
        StubEngine.Engine.OnReset.Add(() => userForwardValue = userSteerValue = userHandbrakeValue = 0f);
    }

    void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(i == startupCar);
    }
}
