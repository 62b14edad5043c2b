/*
 * Holds inspector-tuned placement and speed for one enemy on a chunk line. The Range attributes
 * clamp the sliders, and p1 and p2 are serialized but hidden.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemySettings
{
    [Header("Position")]
    public int localLineIndex;
    [Range(-1f, 1f)]
    public float offset;
    [HideInInspector]
    public Vector3 p1;
    [HideInInspector]
    public Vector3 p2;
    [Range(0f,1f)]
    public float localDistance = 0.5f;
    [Range(-180f, 180f)]
    public float angle = 90;
    public float length = 10;
    [Header("Properties")]
    public float speed = 1; 
}
