/*
 * Holds a path's end point and line, whether it may mirror, its action-chunk run count, and its
 * chunk entities.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathDataComponent : IComponent
{
    public Vector3 endPoint;
    public PathLine endLine;

    public bool canMirror = true;
    public int actionChunksInRow;
    public List<Entity> chunks = new List<Entity>();
}
