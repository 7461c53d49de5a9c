// Stand-in for Unity sample assets' CarController: VehicleController requires it, but nothing is called on it, so it is empty.
using UnityEngine;

namespace UnitySampleAssets.Vehicles.Car
{
    public class CarController : MonoBehaviour
    {
    }
}
