using UnityEngine;

/// <summary>
/// A decal projector under the car's "Decals". It projects along its forward axis, and its unit
/// box (scaled by the transform) bounds the decal; DecalBuilder makes its mesh.
/// </summary>
public class Decal : MonoBehaviour {
    public Material material;
    public Sprite sprite;
    // Largest angle between a surface normal and the direction back to the projector
    public float maxAngle = 90f;
    public float pushDistance = 0.009f;
    public Vector3 oldScale;
}
