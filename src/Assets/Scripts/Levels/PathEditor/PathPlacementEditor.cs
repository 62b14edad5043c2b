/*
 * Stores where a spawner sits: a line index and a 0–1 distance.
 */
using System;
using UnityEngine;
using Vectrosity;

[Serializable]
public class EnemySpawnerSettings
{
    public int localLineIndex;
    [Range(0f, 1f)]
    public float localNormalDistance;

}
