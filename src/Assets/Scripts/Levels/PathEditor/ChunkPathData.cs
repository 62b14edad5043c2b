/*
 * Holds one path inside a chunk: its point transforms, flags, colour and the vector lines drawn
 * for it. It offers two ways to tear the path down.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Vectrosity;
using UnityEngine;

[Serializable]
public class InternalChunkPath
{
    public bool IsSecret;
    public Transform parent;
    public Color color = Color.white;
    public Transform[] pathPoints;
    public float internalChunkPathLength;
    public bool isStartPath, isEndPath;
    public PathLine pathLine;
    public bool CanJump = true;

    public List<VectorLine> Lines = new List<VectorLine>();

    /// <summary>
    /// Destroys the drawn lines and empties the list, but leaves parent and its point objects in
    /// place.
    /// </summary>
    public void DisableLine()
    {
        VectorLine.Destroy(Lines);
        Lines.Clear();
    }

    public void Destroy()
    {
        VectorLine.Destroy(Lines);
        Lines.Clear();
        if (parent != null)
        {
            GameObject.DestroyImmediate(parent.gameObject);
        }
    }
}
