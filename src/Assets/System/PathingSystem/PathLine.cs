/*
 * Represents a path as an ordered list of VectorLines with a running total length, and converts
 * between path distance, position and direction by walking those lines and subtracting each line's
 * length. While playing, AddLines covers the added lines with lightning effects in chunks of up to
 * LIGHTNING_MAX_LENGTH, taking them from a static pool shared by all paths. It also registers the
 * path with a static coroutine that, each frame, switches each effect's ManualMode according to
 * whether it overlaps the camera's world rectangle. RemoveLines trims lines from the front,
 * returns their effects to the pool, destroys the lines and raises PathShrunk with the removed
 * length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;
using IXVELIX.Coroutines;
using DigitalRuby.ThunderAndLightning;
using System.Linq;

public class PathLine
{
    /// <summary>
    /// Raised by RemoveLines with the length removed; its subscribers are cleared once the path
    /// becomes empty.
    /// </summary>
    public event Action<float> PathShrunk;

    /// <summary>
    /// These three values are passed to GetInterpolatedPoints3DWorld in AddLines: each lightning
    /// chunk spans up to 20 units of path, with 3 and 7 as the minimum and maximum distance
    /// arguments.
    /// </summary>
    private const float LIGHTNING_MIN_DISTANCE = 3f;
    private const float LIGHTNING_MAX_DISTANCE = 7f;
    private const float LIGHTNING_MAX_LENGTH = 20f;

    public bool IsSecret;
    public bool SecretVisited;

    public string name;

    public List<VectorLine> vectorLines = new List<VectorLine>();
    /// <summary>
    /// If the player can jump on this line or not
    /// </summary>
    public bool CanJump = true;

    private float _length;
    private List<LightningBoltPathScript> lightningEffect = new List<LightningBoltPathScript>();
    /// <summary>
    /// Static pool shared by every path: RemoveLines enqueues effects here and GetLightning
    /// dequeues them before instantiating new ones.
    /// </summary>
    private static Queue<LightningBoltPathScript> inactiveLightnings = new Queue<LightningBoltPathScript>();
    /// <summary>
    /// Each effect is keyed only by the line that holds its chunk's start distance, so an effect
    /// that spans several lines is recycled only when that first line is removed.
    /// </summary>
    private Dictionary<VectorLine, List<LightningBoltPathScript>> lightningLineMapping = new Dictionary<VectorLine, List<LightningBoltPathScript>>();
    private static GameObject lightningPrefab;
    private static bool lightningEnabled = true;
    /// <summary>
    /// Only GetLightning increments this counter, so a path's name uses the current lightning
    /// count, and paths created between lightning spawns share a name.
    /// </summary>
    private static int count = 0;

    public float Length
    {
        get { return _length; }
    }
    private List<int> lightningPointsAdded = new List<int>();

    public PathLine()
    {
        if (Application.isPlaying)
            name = "Path " + count;
    }

    private static List<PathLine> AllLightnings = new List<PathLine>();
    /// <summary>
    /// Built once at type load; loop ends when AllLightnings empties, and AddLines restarts it
    /// whenever isRunning is false.
    /// </summary>
    private static CoroutineWrapper looper = loop().CreateWrapper();

    static PathLine()
    {
        lightningPrefab = (GameObject)Resources.Load("LightningBoltPathPrefabV1");
    }

    private static System.Collections.IEnumerable loop()
    {
        // Waits one frame before the first pass, then refreshes every registered path each frame
        // until none remain.
        yield return null;
        while (AllLightnings.Count > 0)
        {
            for (int i = 0; i < AllLightnings.Count; i++)
            {
                AllLightnings[i].RefreshLightning();
            }
            yield return null;
        }
    }
    public void RefreshLightning()
    {
        if (Application.isPlaying && vectorLines.Count > 0)
        {
            Rect worldSpaceCorners = Camera.main.GetWorldCorners();

            foreach (KeyValuePair<VectorLine, List<LightningBoltPathScript>> item in lightningLineMapping)
            {
                foreach (var lightning in item.Value)
                {
                    // ManualMode is set when the effect's bounds lie outside the camera's world
                    // rectangle and cleared when they overlap, which overrides the value
                    // GetLightning assigned.
                    lightning.ManualMode = !worldSpaceCorners.Overlaps(lightning.WorldCorners);
                }
            }
        }
    }

    private static LightningBoltPathScript GetLightning()
    {
        LightningBoltPathScript lightningEffectTmp;
        if (inactiveLightnings.Count > 0)
        {
            lightningEffectTmp = inactiveLightnings.Dequeue();
        }
        else
        {
            lightningEffectTmp = GameObject.Instantiate(lightningPrefab).GetComponent<LightningBoltPathScript>();
        }
        lightningEffectTmp.name = "Lightning: " + count++;
        // Pooled effects still carry the previous path's points, so they are cleared and reset
        // before reuse.
        lightningEffectTmp.currentPathObjects.Clear();
        lightningEffectTmp.Reset();
        lightningEffectTmp.ManualMode = !lightningEnabled;

        return lightningEffectTmp;
    }

    /// <summary>
    /// Adds line to path making it a combined vector line
    /// </summary>
    /// <param name="lines"></param>
    public void AddLines(List<VectorLine> lines, string chunkName)
    {
        vectorLines.AddRange(lines);
        // Example: lines of length 30 and 15 add 45, so the loop below runs at 0, 20 and 40 and
        // creates three effects covering 0–20, 20–40 and 40–60. These distances are measured along
        // the added lines only, not the whole path.
        float addedLength = lines.Sum(x => x.GetLength());
        _length += addedLength;

        if(Application.isPlaying)
        {
            for (float length = 0; length < addedLength; length += LIGHTNING_MAX_LENGTH)
            {
                LightningBoltPathScript lightningEffectTmp = GetLightning();

                List<Vector3> points = lines.GetInterpolatedPoints3DWorld(length, length + LIGHTNING_MAX_LENGTH, LIGHTNING_MIN_DISTANCE, LIGHTNING_MAX_DISTANCE);
                lightningEffectTmp.currentPathObjects = points;
                lightningEffectTmp.WorldCorners = points.GetWorldCorners();

                List<LightningBoltPathScript> lightningList;
                VectorLine vectorLine = lines.GetLineFromDistance(length);
                if (!lightningLineMapping.TryGetValue(vectorLine, out lightningList))
                {
                    lightningList = new List<LightningBoltPathScript>();
                    lightningLineMapping.Add(vectorLine, lightningList);
                }
                lightningList.Add(lightningEffectTmp);
                lightningEffect.Add(lightningEffectTmp);

                UpdateLightningProperties(lightningEffectTmp);
            }
        }

        // The counts are equal only when vectorLines held nothing before this call, so a path
        // registers once each time it is filled from empty, and RemoveLines unregisters it when it
        // empties.
        if (lines.Count == vectorLines.Count)
        {
            AllLightnings.Add(this);
            if (!looper.isRunning)
            {
                looper.Start();
            }
        }
    }

    /// <summary>
    /// Remove lines from first index
    /// </summary>
    /// <param name="linesToRemove"></param>
    public void RemoveLines(int linesToRemove)
    {
        // GetRange throws if linesToRemove exceeds the number of lines held.
        List<VectorLine> toRemove = vectorLines.GetRange(0, linesToRemove);

        if(Application.isPlaying)
        {
            for (int i = 0; i < toRemove.Count; i++)
            {
                List<LightningBoltPathScript> lightningList;
                if (lightningLineMapping.TryGetValue(toRemove[i], out lightningList))
                {
                    for (int j = 0; j < lightningList.Count; j++)
                    {
                        // Effects go back to the pool with ManualMode set, and the mapping entry
                        // is dropped so those lines no longer refer to them.
                        lightningList[j].ManualMode = true;
                        inactiveLightnings.Enqueue(lightningList[j]);
                    }
                    lightningList.Clear();
                    lightningLineMapping.Remove(toRemove[i]);
                }
            }
        }
        // The removed length is measured before the lines are destroyed and removed from the list.
        float lengthRemoved = toRemove.Sum(l => l.GetLength());
        _length -= lengthRemoved;

		VectorLine.Destroy(toRemove);
        vectorLines.RemoveRange(0, linesToRemove);

        if (PathShrunk != null)
            PathShrunk(lengthRemoved);

        if(vectorLines.Count == 0)
        {
            if(Application.isPlaying)
                AllLightnings.Remove(this);
            // Clearing the handlers means a path that is refilled later starts with no
            // subscribers.
            PathShrunk = null;
        }
    }

    private void UpdateLightningProperties(LightningBoltPathScript lightningEffect)
    {
        if (lightningEffect.currentPathObjects.Count > 0)
        {
            // Pins the effect's count range to exactly the number of sampled points.
            lightningEffect.CountRange.Maximum = lightningEffect.currentPathObjects.Count;
            lightningEffect.CountRange.Minimum = lightningEffect.currentPathObjects.Count;
        }
    }

    /// <summary>
    /// Returns the vector line which is at the desired path distance
    /// </summary>
    /// <param name="distance"></param>
    /// <returns></returns>
    public VectorLine GetVectorLineFromDistance(float distance)
    {
        // Example: line lengths 10 and 5. Distance 12 leaves 2 after the first line and -3 after
        // the second, so the second line is returned. Distance 15 or more never goes negative and
        // falls through to the last line.
        if (distance < 0) return null;
        if (vectorLines.Count == 0) return null;
        for (int i = 0; i < vectorLines.Count; i++)
        {
            distance -= vectorLines[i].GetLength();
            if (distance < 0)
            {
                return vectorLines[i];
            }
        }
        return IXVELIXExtensions.LastFast(vectorLines);
    }

    /// <summary>
    /// Adds the lengths of the lines before the given one; with lengths 10 and 5, local distance 2
    /// on the second line gives 12. An unknown line returns 0, the same as distance 0 on the first
    /// line.
    /// </summary>
    public float GetOffsetDistanceFromLocalDistance(float localDistance, VectorLine vectorLine)
    {
        float trackedLength = 0;
        for (int i = 0; i < vectorLines.Count; i++)
        {
            if (vectorLines[i] == vectorLine)
            {
                return localDistance + trackedLength;
            }
            trackedLength += vectorLines[i].GetLength();
        }
        return 0;
    }

    /// <summary>
    /// Get position using a global distance between 0 and _length
    /// </summary>
    /// <param name="globalDistance"></param>
    /// <returns></returns>
    public Vector3 GetPositionFromDistance(float globalDistance, out bool outOfBounds)
    {
        float length = 0;
        if (vectorLines.Count > 0)
        {
            for (int i = 0; i < vectorLines.Count; i++)
            {
                float lineLength = vectorLines[i].GetLength();
                // Example: line lengths 10 and 5 with distance 12. The first line fails the check
                // (10 > 12), the second passes (15 > 12), and local distance 2 is sampled on it. A
                // negative distance passes on the first line and is passed through as is.
                if (length + lineLength > globalDistance)
                {
                    globalDistance -= length;
                    outOfBounds = false;
                    return vectorLines[i].GetPoint3DWorld(globalDistance);
                }
                length += lineLength;
            }
            // Past the total length, the end point of the last line is returned and the flag
            // reports it.
            outOfBounds = true;
            return vectorLines[vectorLines.Count - 1].GetPoint3DWorld(vectorLines[vectorLines.Count - 1].GetLength());
        }
        outOfBounds = true;
        return Vector3.zero;
    }

    public Vector3 GetPositionFromDistance(float globalDistance)
    {
        bool outOfBounds = false;
        // Same lookup, with the out-of-range flag discarded.
        return GetPositionFromDistance(globalDistance, out outOfBounds);
    }

    public float GetDistanceFromPosition(Vector3 position)
    {
        float shortestDistance = float.MaxValue;
        float closestDistance = float.MaxValue;
        float subChunkLength = 0;
        for (int i = 0; i < vectorLines.Count; i++)
        {
            float chunkDistance;
            float distance = VectorlineExtension.GetDistanceFromPosition(vectorLines[i], position, out chunkDistance);
            // The line with the smallest chunkDistance wins, and its along-line distance is offset
            // by the lengths of the lines before it. With no lines, float.MaxValue is returned.
            if (chunkDistance < shortestDistance)
            {
                shortestDistance = chunkDistance;
                closestDistance = distance + subChunkLength;
            }
            subChunkLength += vectorLines[i].GetLength();
        }
        return closestDistance;
    }

    public Vector3 GetDirectionAtDistance(float distance)
    {
        float length = 0;
        if (vectorLines.Count > 0)
        {

            for (int i = 0; i < vectorLines.Count; i++)
            {
                float lineLength = vectorLines[i].GetLength();
                if (length + lineLength > distance)
                {
                    distance -= length;
                    int index;
                    Vector3 position = vectorLines[i].GetPoint3D(distance, out index);
                    Vector3 pointBefore;
                    // The direction always points toward higher point indices. At the last point,
                    // the previous point becomes the origin and the sampled point the target;
                    // otherwise the sampled point is the origin and the next point the target.
                    if (index == vectorLines[i].points3.Count - 1)
                    {
                        pointBefore = position;
                        position = vectorLines[i].points3[index - 1];
                    }
                    else if (index == 0)
                    {
                        pointBefore = vectorLines[i].points3[1];
                    }
                    else
                    {
                        pointBefore = vectorLines[i].points3[index+1];
                    }
                    // The result is not normalized, and Where3 is given 0 for z.
                    return (pointBefore - position).Where3(float.NaN, float.NaN, 0f);
                }
                length += lineLength;
            }
            
            // Vector3.back is returned both for an empty path and for a distance at or beyond the
            // total length.
            return Vector3.back;
        }
        return Vector3.back;
    }
}
