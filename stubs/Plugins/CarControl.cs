// Stand-in for the vehicle physics package's CarControl: a plain planar model moving the car's Rigidbody, where less sideways grip lets it slide.
using System;
using UnityEngine;

public class CarControl : MonoBehaviour
{
    [Serializable]
    public class WheelFriction
    {
        public float driftSlope = 1f;
    }

    public const float Acceleration = 8f, MaxSpeed = 25f, MaxReverse = 8f, RollDecel = 1f, HandbrakeDecel = 6f;
    public const float TurnRadius = 20f, SideDecay = 15f, GearBand = 5f;

    public float frontSidewaysGrip = 1f;
    public float rearSidewaysGrip = 1f;
    public WheelFriction ForwardWheelFriction = new WheelFriction();

    Rigidbody body;
    CarMain main;

    void Awake()
    {
        body = GetComponent<Rigidbody>();
        main = transform.parent != null ? transform.parent.GetComponent<CarMain>() : null;
    }

    // No gravity: the car moves on the plane y = 0 and yaws about the world's up axis.
    void FixedUpdate()
    {
        if (body.isKinematic)
            return;
        float dt = Time.fixedDeltaTime;
        Vector3 forward = transform.forward;
        forward.y = 0f;
        forward.Normalize();
        Vector3 right = Vector3.Cross(Vector3.up, forward);

        float speed = Vector3.Dot(body.velocity, forward);
        float side = Vector3.Dot(body.velocity, right) * Mathf.Max(0f, 1f - SideDecay * rearSidewaysGrip * ForwardWheelFriction.driftSlope * dt);
        float gas = CarMain.userForwardValue;
        if (gas > 0f)
            speed += gas * Acceleration * dt;
        else if (gas < 0f)
            speed = Mathf.Max(speed + gas * Acceleration * dt, -MaxReverse);
        else
            speed = Mathf.MoveTowards(speed, 0f, RollDecel * dt);
        speed = Mathf.Min(Mathf.MoveTowards(speed, 0f, CarMain.userHandbrakeValue * HandbrakeDecel * dt), MaxSpeed);
        body.velocity = forward * speed + right * side;

        // Bicycle model; the velocity keeps its direction while the car turns, so slip builds up sideways.
        float yaw = speed * CarMain.userSteerValue / TurnRadius * dt * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(yaw, Vector3.up) * transform.rotation;

        if (main != null)
        {
            main.SpeedMS = speed;
            int gear = GearOf(speed);
            main.carGear = gear < 0 ? "R" : gear == 0 ? "N" : gear.ToString();
        }
    }

    // -1 reverse, 0 standing, 1..5 by bands of 5 m/s.
    public static int GearOf(float speed)
    {
        if (speed < -0.1f)
            return -1;
        if (speed < 0.1f)
            return 0;
        return Mathf.Min(4, Mathf.FloorToInt(speed / GearBand)) + 1;
    }
}
