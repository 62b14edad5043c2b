/*
 * Ties a scene object to its path data, vector line and chunk name.
 */
using Vectrosity;
using UnityEngine;

public class PathIdentifier : MonoBehaviour
{
    public PathLine pathData;
    public VectorLine vectorLine;
    public string ChunkName;
}
