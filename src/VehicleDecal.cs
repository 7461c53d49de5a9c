/*
 * Serializable decal entry holding a sprite, an optional reverse sprite and a price, plus a
 * component that holds a list of these entries for a vehicle.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class VehicleDecal
{
    public Sprite vehicleDecalSprite;
    /// <summary>
    /// Only door decals use this; VehicleFeature passes it to the decal manager next to the main
    /// sprite.
    /// </summary>
    public Sprite vehicleDecalSpriteReverse;
    public int vehicleDecalPrice;

    public VehicleDecal(Sprite vehicleDecal, Sprite vehicleDecalSpriteReverse, int vehicleDecalPrice)
    {
        vehicleDecalSprite = vehicleDecal;
        this.vehicleDecalPrice = vehicleDecalPrice;
        this.vehicleDecalSpriteReverse = vehicleDecalSpriteReverse;
    }
}

// Vehicle Decal Storage Class
public class VehicleDecalList : MonoBehaviour
{
    public List<VehicleDecal> decalList = new List<VehicleDecal>();
}
