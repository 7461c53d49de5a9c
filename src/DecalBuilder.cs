using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds a decal mesh: the affected mesh's triangles that face the projector are clipped to the
/// decal's unit box, lifted off the surface and given UVs from the decal's sprite.
/// </summary>
public static class DecalBuilder {

    static List<Vector3> bufVertices = new List<Vector3>();
    static List<Vector3> bufNormals = new List<Vector3>();
    static List<int> bufIndices = new List<int>();
    static Sprite bufSprite;

    // The six faces of the unit box; ClipPolygon keeps what lies behind each plane, i.e. inside.
    static Plane[] boxPlanes = {
        new Plane(Vector3.right, new Vector3(0.5f, 0, 0)),
        new Plane(Vector3.left, new Vector3(-0.5f, 0, 0)),
        new Plane(Vector3.up, new Vector3(0, 0.5f, 0)),
        new Plane(Vector3.down, new Vector3(0, -0.5f, 0)),
        new Plane(Vector3.forward, new Vector3(0, 0, 0.5f)),
        new Plane(Vector3.back, new Vector3(0, 0, -0.5f))
    };

    public static void BuildDecalForObject(Decal decal, GameObject affectedObject) {
        Mesh affectedMesh = affectedObject.GetComponent<MeshFilter>().sharedMesh;
        bufSprite = decal.sprite;

        // Everything is worked out in the decal's space, where the box spans -0.5..0.5.
        Matrix4x4 matrix = decal.transform.worldToLocalMatrix * affectedObject.transform.localToWorldMatrix;
        Vector3[] vertices = affectedMesh.vertices;
        int[] triangles = affectedMesh.triangles;

        for (int i = 0; i < triangles.Length; i += 3) {
            Vector3 v1 = matrix.MultiplyPoint(vertices[triangles[i]]);
            Vector3 v2 = matrix.MultiplyPoint(vertices[triangles[i + 1]]);
            Vector3 v3 = matrix.MultiplyPoint(vertices[triangles[i + 2]]);
            // Clockwise winding, as Unity draws front faces, gives the outward normal.
            Vector3 normal = Vector3.Cross(v2 - v1, v3 - v1).normalized;

            // The decal projects along its forward axis, so a surface it hits faces back.
            if (Vector3.Angle(Vector3.back, normal) <= decal.maxAngle) {
                AddPolygon(new DecalPolygon(v1, v2, v3), normal);
            }
        }
    }

    static void AddPolygon(DecalPolygon polygon, Vector3 normal) {
        foreach (Plane plane in boxPlanes) {
            polygon = DecalPolygon.ClipPolygon(polygon, plane);
            if (polygon == null) {
                return;
            }
        }

        // Fan triangulation keeps the triangle's winding.
        int first = bufVertices.Count;
        for (int i = 0; i < polygon.vertices.Count; i++) {
            bufVertices.Add(polygon.vertices[i]);
            bufNormals.Add(normal);
        }
        for (int i = 1; i < polygon.vertices.Count - 1; i++) {
            bufIndices.Add(first);
            bufIndices.Add(first + i);
            bufIndices.Add(first + i + 1);
        }
    }

    public static void Push(float distance) {
        for (int i = 0; i < bufVertices.Count; i++) {
            bufVertices[i] += bufNormals[i] * distance;
        }
    }

    public static Mesh CreateMesh() {
        if (bufIndices.Count == 0) {
            Clear();
            return null;
        }

        // The box's x and y (0..1 after the shift) map into the sprite's rect within its texture.
        Rect rect = bufSprite.rect;
        float texWidth = bufSprite.texture.width;
        float texHeight = bufSprite.texture.height;
        Vector2[] uvs = new Vector2[bufVertices.Count];
        for (int i = 0; i < uvs.Length; i++) {
            uvs[i] = new Vector2((rect.x + (bufVertices[i].x + 0.5f) * rect.width) / texWidth,
                (rect.y + (bufVertices[i].y + 0.5f) * rect.height) / texHeight);
        }

        Mesh mesh = new Mesh();
        mesh.vertices = bufVertices.ToArray();
        mesh.normals = bufNormals.ToArray();
        mesh.uv = uvs;
        mesh.triangles = bufIndices.ToArray();

        Clear();
        return mesh;
    }

    static void Clear() {
        bufVertices.Clear();
        bufNormals.Clear();
        bufIndices.Clear();
        bufSprite = null;
    }
}
