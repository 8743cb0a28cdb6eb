/*
 * Builds a random terrain outline across the screen width and writes it to this object's
 * PolygonCollider2D and MeshFilter. Reset reads the hole range, tee fractions and tee order from
 * enabled world modifiers, then GenerateLevel runs GeneratePoints, RemoveColinearPoints and the
 * collider and mesh steps in turn. GeneratePoints chains upper-edge pieces taken from prefab
 * collider paths, spawning one hole object and placing tee pads as it passes their x positions. It
 * then lifts everything above the screen bottom, closes the polygon along the bottom edge and
 * hands tee positions to the balls.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class Terraformer : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so it holds whichever instance awoke last.
    /// </summary>
    public static Terraformer instance;

    public PolygonCollider2D[] curvesNormal;
    public PolygonCollider2D[] curvesNoProgress;
    public PolygonCollider2D[] curvesTees;
    public PolygonCollider2D[] curvesHole;
    /// <summary>
    /// Holds the array reference curvesHole had at Awake, so DefaultHoles can restore it after
    /// other code swaps the array.
    /// </summary>
    private PolygonCollider2D[] curvesHoleDefault;
    public Vector2 holeLocation;

    public GameObject holePrefab;

    public AnimationCurve basicShape;

    private void Awake() {
        instance = this;
        curvesHoleDefault = curvesHole;
    }

    public void Reset() {
        HoleLocation holeLocationModifier = WorldModifiersList.instance.GetEnabledModifierOfType<HoleLocation>();
        TeeDistribution teeDistributionModifier = WorldModifiersList.instance.GetEnabledModifierOfType<TeeDistribution>();
        PlayerTeeOrder pto = WorldModifiersList.instance.GetEnabledModifierOfType<PlayerTeeOrder>();
        // Must run before playerToTee is read below.
        pto.CalculateTeeOrder();

        // This is a fraction of the screen width, which GeneratePoints maps to a world x.
        float holeLoc = Random.Range(holeLocationModifier.holeMinimum, holeLocationModifier.holeMaximum);
        // The clone is needed because GeneratePoints overwrites each entry in place with a world
        // x; without it the modifier's own fractions would be replaced.
        float[] clonedApproxLocations = (float[])teeDistributionModifier.approximateTeeLocations.Clone();
        int[] teeOrder = pto.playerToTee;

        if (TerrainShape.basicShape != null) {
            basicShape = TerrainShape.basicShape;
        }

        GenerateLevel(clonedApproxLocations, teeOrder, holeLoc);
    }

    /// <summary>
    /// Snaps both coordinates to a 1/8 grid: (1.07, -0.3) becomes (1.125, -0.25).
    /// </summary>
    private Vector2 Rounded(Vector2 point) {
        return new Vector2(Mathf.RoundToInt(point.x * 8) / 8f, Mathf.RoundToInt(point.y * 8) / 8f);
    }

    /// <summary>
    /// Reads the collider's first path, skips its last vertex and, when not mirrored, also its
    /// first vertex. The left variant walks backwards from the second-to-last vertex, subtracting
    /// each point from it and negating y, which yields the same shape mirrored horizontally and
    /// measured from that vertex.
    /// </summary>
    private UpperEdgePath GetCurvePoints(PolygonCollider2D sourceCollider, bool left) {
        Vector2[] pathVec = sourceCollider.GetPath(0);
        List<Vector2> points = new List<Vector2>();

        if (left) {
            Vector2 leftMost = pathVec[pathVec.Length - 2];
            for (int i = pathVec.Length - 3; i >= 0; i--) {
                Vector2 diff = leftMost - pathVec[i];
                points.Add(Rounded(new Vector2(diff.x, -diff.y)));
            }
        } else {
            for (int i = 1; i < pathVec.Length - 1; i++) {
                points.Add(Rounded(pathVec[i]));
            }
        }

        return new UpperEdgePath(points.ToArray());
    }

    /// <summary>
    /// A tee is one flat segment two units wider than the ball: extents.x 0.25 gives width 2.5.
    /// </summary>
    private UpperEdgePath GetCurvePointsTee(Bounds ballBounds) {
        List<Vector2> points = new List<Vector2>();
        float width = ballBounds.extents.x * 2 + 2;
        points.Add(new Vector2(width, 0));
        return new UpperEdgePath(points.ToArray());
    }

    private List<Vector2> GeneratePoints(float[] teeLocationsIn, int[] teeOrderIn, float holePosIn) {
        Rect screenWorldPos = Utils.ScreenRectInWorldCoords();
        // Caps the vertical span between the highest and lowest piece endpoints.
        float maxHeightDifference = screenWorldPos.height * TerrainHeightRange.maxHeight;

        float curHolePos = Mathf.Lerp(screenWorldPos.xMin, screenWorldPos.xMax, holePosIn);
        int curTeeIndex = 0;

        for (int i = 0; i < teeLocationsIn.Length; i++) {
            teeLocationsIn[i] = Mathf.Lerp(screenWorldPos.xMin, screenWorldPos.xMax, teeLocationsIn[i]);
        }

        Vector2[] teePositions = new Vector2[teeLocationsIn.Length];
        List<Vector2> points = new List<Vector2>();

        // Heights start at 0 and are made relative to the screen only by the offset applied after
        // the loop.
        points.Add(new Vector2(screenWorldPos.xMin, 0));
        int lastDirection = 0;
        float maxHeight = 0;
        float minHeight = 0;

        int tries = 0;

        // Keeps appending pieces until one ends at or past the right edge, so the final piece may
        // overshoot xMax.
        while (points[points.Count - 1].x < screenWorldPos.xMax) {
            Vector2 last = points[points.Count - 1];

            bool leftToRight = Random.value < 0.5f;
            int currentDirection = leftToRight ? -1 : 1;

            UpperEdgePath currentCurve;
            // The first time the outline passes the hole x, a hole piece is used; moving
            // curHolePos to xMax keeps this branch from firing again inside the loop. Hole and tee
            // pieces skip the height checks below.
            if (last.x > curHolePos) {
                curHolePos = screenWorldPos.xMax;
                PolygonCollider2D new_hole = curvesHole[Random.Range(0, curvesHole.Length)];
                currentCurve = GetCurvePoints(new_hole, leftToRight);

                GameObject curHole = (GameObject)Instantiate(holePrefab, new Vector2(last.x, last.y - currentCurve.finalHeightDifference), Quaternion.identity);
                Hole script = curHole.GetComponent<Hole>();
                curHole.transform.parent = this.transform;
                // The hole gets a mesh extruded 3 units below its lowest point, a collider without
                // the piece's last point, and a glow mesh extruded by (3, 15).
                currentCurve.ExtendAndExportToMesh(curHole, 3);
                currentCurve.ExportAllButLastToCollider(curHole);
                currentCurve.ExtendAllButLastAndExportToMesh(script.glow, new Vector2(3, 15));
                script.particles.transform.localPosition = new Vector2(currentCurve.width * 0.5f, currentCurve.minimumY);
                script.arrowParent.localPosition = new Vector2(currentCurve.width * 0.5f, 0);
                script.flag.localPosition = new Vector2(currentCurve.width * 0.5f, -currentCurve.height);
                script.GetComponent<MeshRenderer>().sortingLayerName = "Foreground";
                script.GetComponent<MeshRenderer>().sortingOrder = 100;
                HoleController.instance.AddHole(curHole);
            } else if (curTeeIndex < GameController.instance.numPlayers && curTeeIndex < teeLocationsIn.Length && last.x > teeLocationsIn[curTeeIndex]) {
                Bounds ballBounds = GameController.instance.balls[teeOrderIn[curTeeIndex]].GetBounds();
                currentCurve = GetCurvePointsTee(ballBounds);
                // teeOrderIn picks which ball owns this tee; the stored position is the pad's
                // centre raised by the ball's half-height.
                teePositions[teeOrderIn[curTeeIndex]] = last + new Vector2(currentCurve.width * 0.5f, ballBounds.extents.y);
                curTeeIndex++;
            } else {
                // A no-progress piece is allowed, at a 25% chance, only when the direction matches
                // the previous piece.
                if (Random.value < 0.25f && lastDirection == currentDirection) {
                    currentCurve = GetCurvePoints(curvesNoProgress[Random.Range(0, curvesNoProgress.Length)], leftToRight);
                } else {
                    currentCurve = GetCurvePoints(curvesNormal[Random.Range(0, curvesNormal.Length)], leftToRight);
                }

                float maxOfNewCurve = Mathf.Max(maxHeight, last.y + currentCurve.finalHeightDifference);
                float minOfNewCurve = Mathf.Min(minHeight, last.y + currentCurve.finalHeightDifference);

                // Rejects a piece whose end point would stretch the endpoint span past the limit;
                // the loop retries with a fresh random piece.
                if (maxOfNewCurve - minOfNewCurve > maxHeightDifference) {
                    continue;
                }

                // After 100 straight shape rejections the next piece that passes the span check is
                // accepted without comparing it to basicShape.
                if (tries < 100) {
                    // Worked example: screen height 10 and maxHeight 0.5 give a limit of 5; a
                    // curve value of 0.4 gives sample 2, so an end y of 3.5 is off by 1.5, more
                    // than 1, and is rejected.
                    float sample = basicShape.Evaluate((last.x + currentCurve.width - screenWorldPos.xMin) / (screenWorldPos.xMax - screenWorldPos.xMin)) * maxHeightDifference;
                    if (Mathf.Abs(sample - (last.y + currentCurve.finalHeightDifference)) > screenWorldPos.height * 0.1f) {
                        tries++;
                        continue;
                    }
                }
            }


            // Piece points are offsets, so each is added to the current end point.
            for (int i = 0; i < currentCurve.points.Count; i++) {
                points.Add(last + currentCurve.points[i]);
            }

            lastDirection = currentDirection;
            maxHeight = Mathf.Max(maxHeight, points[points.Count - 1].y);
            minHeight = Mathf.Min(minHeight, points[points.Count - 1].y);

            tries = 0;
        }

        RemoveColinearPoints(points);

        // Lifts the outline so that the lowest piece endpoint sits 10% of the screen height above
        // the bottom edge.
        Vector2 offset = new Vector2(0, screenWorldPos.yMin - minHeight + screenWorldPos.height * 0.1f);
        for (int i = 0; i < points.Count(); i++) {
            points[i] += offset;
        }

        // Holes were spawned at unshifted heights, so they get the same offset, and their cached
        // bounds are re-read after the move.
        foreach (Hole hole in GetComponentsInChildren<Hole>()) {
            hole.transform.position += (Vector3)offset;
            hole.bounds = hole.GetComponent<PolygonCollider2D>().bounds;
        }

        // Runs along the screen bottom from the right end back to the left in steps of 0.05 of the
        // width, then closes at the bottom-left corner.
        for (float i = 0; i < 1; i += 0.05f) {
            points.Add(Vector2.Lerp(new Vector2(points[points.Count - 1].x, screenWorldPos.yMin), new Vector2(points[0].x, screenWorldPos.yMin), i));
        }

        points.Add(new Vector2(points[0].x, screenWorldPos.yMin));

        // Requires at least four balls; a ball whose tee was never placed gets Vector2.zero plus
        // the offset.
        for (int i = 0; i < 4; i++) {
            GameController.instance.balls[i].SetTeeLocation(teePositions[i] + offset);
        }

        return points;
    }

    /// <summary>
    /// Drops the middle point of any two consecutive segments whose angles differ by under 0.5
    /// degrees, including across the 0/360 wrap; for example (0,0), (1,0), (2,0) loses (1,0). At
    /// least two points are needed.
    /// </summary>
    private void RemoveColinearPoints(List<Vector2> points) {
        float lastAngle = Utils.DegreeAngleBetweenPoints(points[0], points[1]);

        for (int i = 2; i < points.Count; i++) {
            float newAngle = Utils.DegreeAngleBetweenPoints(points[i - 1], points[i]);
            if (Mathf.Abs(lastAngle - newAngle) < 0.5f || Mathf.Abs(lastAngle + 360 - newAngle) < 0.5f || Mathf.Abs(lastAngle - (newAngle + 360)) < 0.5f) {
                points.RemoveAt(i - 1);
                i--;
                // After the removal, i points at the merged segment's end, so the angle is
                // measured again for the next comparison.
                newAngle = Utils.DegreeAngleBetweenPoints(points[i - 1], points[i]);
            }
            lastAngle = newAngle;
        }
    }

    private void GenerateLevel(float[] teeLocations, int[] teeOrder, float holeLocation) {
        List<Vector2> points = GeneratePoints(teeLocations, teeOrder, holeLocation);

        GenerateCollider(this.gameObject, points);
        GenerateMesh(this.gameObject, points);

        GetComponent<MeshRenderer>().sortingOrder = 1000;
    }

    private void GenerateCollider(GameObject g, List<Vector2> points) {
        PolygonCollider2D polyCollider = g.GetComponent<PolygonCollider2D>();
        if (polyCollider) {
            // Overwrites path 0 only; with no PolygonCollider2D nothing is done.
            polyCollider.SetPath(0, points.ToArray());
        }
    }

    private void GenerateMesh(GameObject g, List<Vector2> points) {
        MeshFilter meshFilter = g.GetComponent<MeshFilter>();
        if (meshFilter) {
            Vector3[] vertices = points.Select(p => new Vector3(p.x, p.y, 0)).ToArray();
            // No UVs are passed, so the mesh gets none.
            int[] faces = Triangulator.Triangulate(points.ToArray());

            CreateMeshFilter(meshFilter, vertices, faces);
        }
    }

    private Vector2[] CreateUVs(Vector2[] vertices) {
        Vector2[] uvs = new Vector2[vertices.Length];
        for (int i = 0; i < uvs.Length; i++) {
            uvs[i] = vertices[i];
        }
        return uvs;
    }

    private void CreateMeshFilter(MeshFilter meshContainer, Vector3[] vertices, int[] faces, Vector2[] uvs = null) {
        // Each call replaces sharedMesh with a new Mesh.
        meshContainer.sharedMesh = new Mesh() {
            vertices = vertices,
            triangles = faces,
            uv = uvs
        };
        meshContainer.sharedMesh.RecalculateBounds();
        meshContainer.sharedMesh.RecalculateNormals();
    }

    public void DefaultHoles() {
        curvesHole = curvesHoleDefault;
    }
}
