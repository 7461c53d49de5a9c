/*
 * Each frame, turns dashboard needles by the change in car speed and parent engine RPM since the
 * last frame times a multiplier, so their angle accumulates and tracks the value; digital mode
 * writes the speed as km/h text instead. Child 0 is the RPM needle, child 1 the speed needle, and
 * child 2 holds the digital text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GaugeBar : MonoBehaviour {
    private CarMain carMain;
    private CarSound carSound;

    private Transform consoleLineRPM;
    private Transform consoleLineSpeed;
    public float rotationValMult = 4.2f;
    public float rotationValRPMMult = 0.032f;

    private float rotationValSpeed = 0;
    private float rotationValRPM = 0;
    private float prevSpeed = 0;
    private float prevRPM = 0;

    public bool digitalSpeedometer;
    private Text consoleDigitalSpeed;

    void Start() {
        carMain = GameObject.Find("MAIN").GetComponent<CarMain>();
        carSound = this.transform.parent.GetComponent<CarSound>();

        consoleLineRPM = this.transform.GetChild(0);
        consoleLineSpeed = this.transform.GetChild(1);

        if (digitalSpeedometer)
            consoleDigitalSpeed = this.transform.GetChild(2).GetChild(0).GetComponent<Text>();
    }

    void Update() {
        if (digitalSpeedometer)
            consoleDigitalSpeed.text = Mathf.Abs(Mathf.FloorToInt(carMain.SpeedMS * 3.6f)).ToString();
        else {
            rotationValSpeed = (carMain.SpeedMS - prevSpeed) * rotationValMult;
            consoleLineSpeed.Rotate(Vector3.up * rotationValSpeed);
            prevSpeed = carMain.SpeedMS;
        }


        // A rise from 1000 to 2000 RPM turns the needle 32 degrees about its local up axis.
        rotationValRPM = (carSound.engineRPM - prevRPM) * rotationValRPMMult;
        consoleLineRPM.Rotate(Vector3.up * rotationValRPM);
        prevRPM = carSound.engineRPM;
    }
}
