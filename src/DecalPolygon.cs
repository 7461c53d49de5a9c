using UnityEngine;
using System;
using System.Collections.Generic;
/// <summary>
/// Polygon helper class.
/// Clips a polygon against an arbitrary plane.
/// </summary>
public class DecalPolygon
{
    public List<Vector3> vertices = new List<Vector3>( 9 );

    public DecalPolygon( params Vector3[] vts )
    {
        vertices.AddRange( vts );
    }

    /// <summary>
    /// Keeps the part on the side GetSide reports false for, including points lying exactly on the
    /// plane. Returns null if nothing is kept and the same instance if everything is.
    /// </summary>
    public static DecalPolygon ClipPolygon( DecalPolygon polygon, Plane plane )
    {
        // Sized for at most 9 vertices; a larger polygon throws IndexOutOfRangeException in the
        // loop below.
        bool[] sides = new bool[9];
        int pointsInPlane = 0;

        // 1st pass: mark on which side of plane vertex is
        for ( int i = 0; i < polygon.vertices.Count; i++ )
        {
            sides[i] = !( plane.GetSide( polygon.vertices[i] ) );

            // count vertices that are on the 'normal' side of the plane
            if ( sides[i] )
            {
                ++pointsInPlane;
            }
        }

        if ( pointsInPlane == 0 )
        {
            // not in plane, return null
            return null;
        }
        else if ( pointsInPlane == polygon.vertices.Count )
        {
            // all points in plane, return original
            return polygon;
        }

        DecalPolygon newPolygon = new DecalPolygon( new Vector3[0] );
        for ( int i = 0; i < polygon.vertices.Count; i++ )
        {
            // the next 'i' with wrap-around
            int next = ( i + 1 ) % polygon.vertices.Count;

            if ( sides[i] )
            {
                // add 'in' vertices
                newPolygon.vertices.Add( polygon.vertices[i] );
            }
            // The crossing point is added right after the kept vertex, so vertex order and winding
            // are preserved.
            if ( sides[i] != sides[next] )
            {
                // find intersection, add to polygon
                Vector3 v1 = polygon.vertices[next];
                Vector3 v2 = polygon.vertices[i];
                Vector3 vIntersect = LineCast( plane, v1, v2 );
                newPolygon.vertices.Add( vIntersect );
            }
        }
        // return new polygon
        return newPolygon;
    }

    static Vector3 LineCast( Plane plane, Vector3 a, Vector3 b )
    {
        float dist;
        // Ray direction is normalised, so dist is a world distance and GetPoint lands on the
        // plane.
        Ray ray = new Ray( a, b - a );
        plane.Raycast( ray, out dist );
        return ray.GetPoint( dist );
    }
}
