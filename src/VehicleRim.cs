using UnityEngine;
using System.Collections.Generic;

// Rim Class to set the price and to create a collection of the wheel sets;
[System.Serializable]
public class VehicleRim : MonoBehaviour
{
    public Sprite vehicleRimSprite;
    public int vehicleWheelPrice;

    public VehicleRim(Sprite vehicleRimSprite, int vehicleWheelPrice)
    {
        this.vehicleRimSprite = vehicleRimSprite;
        this.vehicleWheelPrice = vehicleWheelPrice;
    }
}

// Vehicle Rim Storage Class
public class VehicleRimList : MonoBehaviour
{
    public List<GameObject> rimList = new List<GameObject>();
}
