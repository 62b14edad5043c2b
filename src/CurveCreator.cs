/*
 * Turns a chain of path transforms into Vectrosity 3D Bezier lines, one line per segment between
 * anchors. The static constructor runs before first use: it resolves the "Path" layer and
 * registers the "surfLine" end cap that GetVectorLine assigns to each line. CreateLines treats
 * even-indexed points as anchors and the following odd points as tangent handles. It builds each
 * segment in coordinates local to its start anchor, tags the segment for attaching, and links it
 * back to the caller's path data.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Vectrosity;

public static class CurveCreator
{
    /// <summary>
    /// Sizes the initial point capacity of each line, so 30 points, not a hard cap.
    /// </summary>
    const int POINTS_PER_PATH_POINT = 10;

    public static bool InvisibleLines = false; //For debugging only!

    public static int PathLayer;

    static CurveCreator()
    {
        PathLayer = LayerMask.NameToLayer("Path");

        int lwidth = 2;
        var startTexture = ReferenceGetter.GetReference<Texture2D>("line" + lwidth + "Start", false);
        var midTexture = ReferenceGetter.GetReference<Texture2D>("line" + lwidth + "Mid", false);
        var endTexture = ReferenceGetter.GetReference<Texture2D>("line" + lwidth + "End", false);
        VectorLine.SetEndCap("surfLine", EndCap.Both, 0, midTexture, startTexture, endTexture);
    }

    private static VectorLine GetVectorLine(int index, string chunkID)
    {
        int width = 16;
        // Scales a 16-pixel width to screen width against 1080, e.g. a 1920-wide screen gives
        // about 28.4.
        float normWidth = width * (Screen.width / 1080f);

        VectorLine vectorLine = new VectorLine("VectorLine:" + chunkID + ":" + index.ToString(), new List<Vector3>(POINTS_PER_PATH_POINT * 3), normWidth, LineType.Continuous, Joins.None)
        {
            collider = Application.isPlaying, // Automatically adds a MeshCollider to allow clicking on the line
            trigger = true,
            color = new Color32(255, 255, 255, 255)
        };

        vectorLine.layer = PathLayer;

        vectorLine.endCap = "surfLine";
        return vectorLine;
    }

    public static List<VectorLine> CreateLines(Transform[] pathPoints, Vector3 startPoint, PathLine pathData, string curveName = "", Color color = new Color(), bool HideInHierarchy = true, bool LockStart=false, bool LockEnd=false)
    {
        List<VectorLine> vectorLines = new List<VectorLine>();

        // This reduces to startPoint itself, so every path position below is relative to
        // startPoint.
        Vector3 firstPos = pathPoints[0].position + (startPoint - pathPoints[0].position);
        List<Vector3> pathPos = pathPoints.Select(t => (t.position - firstPos)).ToList();

        // Reads up to index i+3, so each step uses anchor i, its handle i+1, the next anchor i+2
        // and that anchor's handle i+3.
        for (int i = 0; i < pathPos.Count - 2; i += 2)
        {
            Vector3 d = pathPos[i];
            Vector3 p0 = pathPos[i] - pathPos[i];
            Vector3 a1 = pathPos[i + 2] - pathPos[i];
            Vector3 a0 = pathPos[i + 1] - pathPos[i];
            Vector3 b1 = pathPos[i + 3] - pathPos[i];
            // The outgoing handle mirrors handle i+1 through anchor i; the incoming handle at the
            // end uses point i+3 as is.
            Vector3 b0 = -a0;
            Vector3 ad = a1 - p0;

            bool isFirst = i == 0;
            // For example with six points, the step at i=2 is last because 6 >= 6.
            bool isLast = i + 4 >= pathPos.Count;

            Vector3 startHandle;

            if(isFirst && LockStart)
            {
                // Forces a vertical start tangent one third of the chord length above the anchor,
                // e.g. a chord of 3 gives a handle about 1 unit up.
                startHandle = p0 + (Vector3.up * (ad).magnitude * 0.33f);
            }
            else
            {
                startHandle = b0;
            }

            Vector3 endHandle;
            if(isLast && LockEnd)
            {
                endHandle = a1 + (Vector3.down * (ad).magnitude * 0.33f);
            }
            else
            {
                endHandle = b1;
            }

            // Vectrosity's MakeCurve expects anchor, control, anchor, control in this order.
            Vector3[] pos = new Vector3[] { p0, startHandle, a1, endHandle };

            VectorLine vectorLine = GetVectorLine(i, curveName);
            PathIdentifier pathIdent = vectorLine.rectTransform.gameObject.AddComponent<PathIdentifier>();
            pathIdent.ChunkName = curveName;
            pathIdent.pathData = pathData;
            pathIdent.vectorLine = vectorLine;
            vectorLine.rectTransform.tag = "Attachable";

            // This equals the world position of anchor i, matching the anchor-relative curve
            // points.
            vectorLine.rectTransform.position = d + startPoint;
            if (HideInHierarchy) vectorLine.rectTransform.gameObject.hideFlags = HideFlags.HideInHierarchy;
            // The default color argument is all zeros, so a caller that omits it gets a
            // transparent line.
            vectorLine.color = InvisibleLines ? new Color(0f, 0f, 0f, 0f) : color;
            vectorLine.MakeCurve(pos);
            vectorLine.Draw3D();
            // Forces the mesh to rebuild now rather than waiting for Vectrosity's own update.
            vectorLine.m_vectorObject.UpdateNow();
            vectorLines.Add(vectorLine);
        }

        return vectorLines;
    }
}
