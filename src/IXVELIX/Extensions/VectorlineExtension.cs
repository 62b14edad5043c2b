/*
 * Converts between world positions and distances along Vectrosity lines, treating a list of lines
 * as one path laid end to end. Positions go through each line's rectTransform into its local
 * space, and distances are measured there. A distance past a list's total length falls into its
 * last line.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

public static class VectorlineExtension
{
    /// <summary>
    /// Returns the distance along the line to the point nearest the given position, and sets
    /// distanceToLine to how far that point lies from the position. It works in 2D local
    /// coordinates, projecting the position onto each segment in turn.
    /// </summary>
    public static float GetDistanceFromPosition(VectorLine line, Vector3 position, out float distanceToLine)
    {
        Vector2 local = line.rectTransform.InverseTransformPoint(position);
        List<Vector3> points = line.points3;
        float along = 0f, closest = 0f;
        // Starts from the first point, so a one-point line returns 0; an empty line reports
        // MaxValue.
        distanceToLine = points.Count > 0 ? Vector2.Distance(points[0], local) : float.MaxValue;
        for (int i = 0; i + 1 < points.Count; i++)
        {
            Vector2 a = points[i], ab = (Vector2)points[i + 1] - a;
            // The projection is clamped to the segment, and a zero-length segment uses its start.
            float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(local - a, ab) / ab.sqrMagnitude) : 0f;
            float length = Vector3.Distance(points[i], points[i + 1]);
            float distance = Vector2.Distance(a + ab * t, local);
            // Strict less-than keeps the earlier segment on ties. Example: local point (1, 1) over
            // segment (0, 0)-(2, 0) gives t 0.5, a distance of 1 and closest at along plus 1.
            if (distance < distanceToLine)
            {
                distanceToLine = distance;
                closest = along + length * t;
            }
            along += length;
        }
        return closest;
    }

    public static float GetDistanceFromPosition(this VectorLine line, Vector3 position)
    {
        float distanceToLine;
        return GetDistanceFromPosition(line, position, out distanceToLine);
    }

    public static Vector3 GetPoint3DWorld(this VectorLine line, float distance)
    {
        int index;
        return line.rectTransform.TransformPoint(line.GetPoint3D(distance, out index));
    }

    public static Vector3 GetPoint3DWorld(this List<VectorLine> lines, float distance)
    {
        // LineAt also reduces distance to an offset within the chosen line.
        VectorLine line = LineAt(lines, ref distance);
        return line == null ? Vector3.zero : line.GetPoint3DWorld(distance);
    }

    public static VectorLine GetLineFromDistance(this List<VectorLine> lines, float distance)
    {
        return LineAt(lines, ref distance);
    }

    public static List<Vector3> GetInterpolatedPoints3DWorld(this List<VectorLine> lines, float from, float to, float minStep, float maxStep)
    {
        float length = 0f;
        foreach (VectorLine line in lines) length += line.GetLength();
        // Capped at the total length so the points don't run past the end.
        to = Mathf.Min(to, length);

        List<Vector3> points = new List<Vector3>();
        // Steps by a random amount between minStep and maxStep.
        for (float distance = from; distance < to; distance += Random.Range(minStep, maxStep))
            points.Add(lines.GetPoint3DWorld(distance));
        // Ends exactly at to whenever from lies below it.
        if (from < to) points.Add(lines.GetPoint3DWorld(to));
        return points;
    }

    public static Rect GetWorldCorners(this List<Vector3> points)
    {
        // An empty list gives a zero rect.
        if (points.Count == 0) return new Rect();
        Vector2 min = points[0], max = points[0];
        foreach (Vector3 p in points)
        {
            min = Vector2.Min(min, p);
            max = Vector2.Max(max, p);
        }
        return new Rect(min, max - min);
    }

    public static Rect GetWorldCorners(this Camera camera)
    {
        // Uses the world positions of viewport corners (0, 0) and (1, 1).
        return new List<Vector3> { camera.ViewportToWorldPoint(Vector3.zero), camera.ViewportToWorldPoint(Vector3.one) }.GetWorldCorners();
    }

    static VectorLine LineAt(List<VectorLine> lines, ref float distance)
    {
        for (int i = 0; i < lines.Count; i++)
        {
            float length = lines[i].GetLength();
            // Example: with lengths 5 and 3, distance 6 returns the second line with distance 1,
            // and distance 10 returns the second with 5. Null comes back only for an empty list.
            if (distance < length || i == lines.Count - 1) return lines[i];
            distance -= length;
        }
        return null;
    }
}
