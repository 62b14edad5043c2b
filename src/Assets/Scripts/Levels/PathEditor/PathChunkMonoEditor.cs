/*
 * Works only in edit mode. On load it hides the object's children from the hierarchy, and on
 * removal it destroys the vector lines of every path in a sibling PathChunk.
 */
using Vectrosity;
using UnityEngine;

[ExecuteInEditMode]
public class PathChunkMonoEditor : MonoBehaviour
{
    void Awake()
    {
        if (!Application.isPlaying)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).hideFlags = HideFlags.HideInHierarchy;
            }
        }
    }
    void OnDestroy()
    {
        if (!Application.isPlaying)
        {
            var chunk = GetComponent<PathChunk>();
            // Objects without a PathChunk skip the cleanup.
            if (chunk != null)
            {
                var allLines = chunk.pathLines;
                for (int i = 0; i < allLines.Count; i++)
                {
                    VectorLine.Destroy(allLines[i].Lines);
                }
            }
        }
    }
}
