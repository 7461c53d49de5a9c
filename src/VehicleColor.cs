using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One body, rim or caliper colour option with its price.
/// </summary>
[System.Serializable]
public class VehicleColor
{
    public Color color;
    public int price;
}

// Vehicle Color Storage Class
public class ColorList : MonoBehaviour
{
    public List<VehicleColor> colorList = new List<VehicleColor>();
}
