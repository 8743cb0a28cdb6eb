/*
 * Holds one terrain piece's upper edge as offsets from its start point. Its properties measure the
 * piece, and its export methods temporarily add or remove points to build a collider or meshes,
 * then restore the list. Terraformer calls the three exports one after another on the same path,
 * so each must leave the points as it found them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

internal class UpperEdgePath {
    public List<Vector2> points;

    public UpperEdgePath(Vector2[] points) {
        this.points = new List<Vector2>(points);
    }

    /// <summary>
    /// This is the x of the last point, so the list must not be empty.
    /// </summary>
    public float width {
        get {
            return points.Last().x;
        }
    }

    public float finalHeightDifference {
        get {
            return points.Last().y;
        }
    }

    /// <summary>
    /// The start point counts as y 0: y values 0.5, -1 and 0.2 give 1.5.
    /// </summary>
    public float height {
        get {
            float min = 0, max = 0;
            for (int i = 0; i < points.Count; i++) {
                min = Mathf.Min(min, points[i].y);
                max = Mathf.Max(max, points[i].y);
            }
            return max - min;
        }
    }

    /// <summary>
    /// Starts at 0, so the result is never above 0.
    /// </summary>
    public float minimumY {
        get {
            float min = 0;
            for (int i = 0; i < points.Count; i++) {
                min = Mathf.Min(min, points[i].y);
            }
            return min;
        }
    }

    public float maximumY {
        get {
            float max = 0;
            for (int i = 0; i < points.Count; i++) {
                max = Mathf.Max(max, points[i].y);
            }
            return max;
        }
    }

    public void ExportAllButLastToCollider(GameObject g) {
        PolygonCollider2D polyCollider = g.GetComponent<PolygonCollider2D>();
        if (polyCollider) {
            Vector2 last = points.Last();
            // The last point is left out of the collider path and put back afterwards.
            points.RemoveAt(points.Count - 1);
            polyCollider.SetPath(0, points.ToArray());
            points.Add(last);
        }
    }

    public void ExtendAndExportToMesh(GameObject g, float extrudedAmount = 0) {
        MeshFilter meshFilter = g.GetComponent<MeshFilter>();
        if (meshFilter) {
            // Closes the shape downward: with minimumY -2 and extrudedAmount 3, it drops from the
            // last point to y -5, runs back to x 0 and returns to the origin.
            Vector2 addToFlatten = new Vector2(0, minimumY - extrudedAmount);
            points.Add(points.Last() + addToFlatten);

            points.Add(addToFlatten);
            points.Add(Vector2.zero);

            Vector3[] vertices = points.Select(p => new Vector3(p.x, p.y, 0)).ToArray();
            int[] faces = Triangulator.Triangulate(points.ToArray());

            CreateMeshFilter(meshFilter, vertices, faces);

            // Removes the three closing points so later exports see the original path.
            points.RemoveRange(points.Count - 3, 3);
        }
    }

    public void ExtendAllButLastAndExportToMesh(GameObject g, Vector2 extrudeVector) {
        MeshFilter meshFilter = g.GetComponent<MeshFilter>();
        if (meshFilter) {
            Vector2 last = points.Last();
            points.RemoveAt(points.Count - 1);

            // Triangulates all points but the last; the two triangles added after it use indices
            // computed before the two extra vertices are appended.
            int[] faces = Triangulator.Triangulate(points.ToArray());
            int[] added = new int[faces.Length + 6];
            for(int i = 0; i < faces.Length; i++) {
                added[i] = faces[i];
            }
            // With n points left, the triangles are (n-1, n, n+1) and (n+1, n-1, 0). They join the
            // end and first points to vertex n, the end shifted by extrudeVector, and vertex n+1,
            // the first point shifted by the mirrored vector.
            added[faces.Length + 0] = points.Count - 1;
            added[faces.Length + 1] = points.Count;
            added[faces.Length + 2] = points.Count + 1;
            added[faces.Length + 3] = points.Count + 1;
            added[faces.Length + 4] = points.Count - 1;
            added[faces.Length + 5] = 0;

            points.Add(points.Last() + extrudeVector);
            points.Add(points.First() + new Vector2(-extrudeVector.x, extrudeVector.y));

            Vector3[] vertices = points.Select(p => new Vector3(p.x, p.y, 0)).ToArray();
            Color[] colours = new Color[points.Count];
            for (int i = 0; i < colours.Length; i++) {
                colours[i] = Color.white;
            }
            // The two extruded vertices are transparent, so the glow fades toward them.
            colours[colours.Length - 2] = new Color(1, 1, 1, 0);
            colours[colours.Length - 1] = new Color(1, 1, 1, 0);

            CreateMeshFilter(meshFilter, vertices, added, colours: colours);

            // Drops the extruded vertices and puts the removed last point back.
            points.RemoveRange(points.Count - 2, 2);
            points.Add(last);
        }
    }

    private Vector2[] CreateUVs(Vector2[] vertices) {
        Vector2[] uvs = new Vector2[vertices.Length];
        for (int i = 0; i < uvs.Length; i++) {
            uvs[i] = vertices[i];
        }
        return uvs;
    }

    private void CreateMeshFilter(MeshFilter meshContainer, Vector3[] vertices, int[] faces, Vector2[] uvs = null, Color[] colours = null) {
        meshContainer.sharedMesh = new Mesh() {
            vertices = vertices,
            triangles = faces,
            uv = uvs,
            colors = colours
        };
        meshContainer.sharedMesh.RecalculateBounds();
        meshContainer.sharedMesh.RecalculateNormals();
    }
}
