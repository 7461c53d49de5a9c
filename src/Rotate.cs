using UnityEngine;

/// <summary>
/// The garage turntable. It turns the shown car around the y axis unless a close-up camera has
/// locked it.
/// </summary>
public class Rotate : MonoBehaviour
{
    // Degrees per second
    public float speed = 10f;

    private bool isRotateLocked;

    private void Update()
    {
        if (!isRotateLocked)
        {
            transform.Rotate(Vector3.up * speed * Time.deltaTime);
        }
    }

    public bool IsRotateLocked
    {
        get { return isRotateLocked; }
        set { isRotateLocked = value; }
    }
}
