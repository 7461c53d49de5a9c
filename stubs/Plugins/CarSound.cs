// Stand-in for the vehicle physics package's CarSound: only engineRPM, from the car's speed within its gear; no sound.
using UnityEngine;

public class CarSound : MonoBehaviour
{
    public float engineRPM;

    Rigidbody body;

    void Awake()
    {
        body = GetComponent<Rigidbody>();
    }

    void Update()
    {
        float speed = Vector3.Dot(body.velocity, transform.forward);
        int gear = CarControl.GearOf(speed);
        float inGear = gear < 0 ? -speed / CarControl.MaxReverse : gear == 0 ? 0f : (speed - (gear - 1) * CarControl.GearBand) / CarControl.GearBand;
        engineRPM = 800f + 6200f * Mathf.Clamp01(inGear);
    }
}
