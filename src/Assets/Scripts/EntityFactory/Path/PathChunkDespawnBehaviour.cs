using IXVELIX.ObjectPooling;
using UnityEngine;

// The chunk's end fallen far below the camera (or the chunk destroyed on restart): its lines go and its prefab returns to the pool.
public class PathChunkDespawnBehaviour : EntityBehaviour {
    /// <summary>
    /// World units on the y axis between the camera and the chunk's end point.
    /// </summary>
    const float REMOVE_DISTANCE = 100;

    [FillComponent]
    ChunkDataComponent chunkData { get; set; }
    [FillComponent]
    PathLinesComponent pathData { get; set; }

    protected override bool UseUpdate() {
        return true;
    }

    // the check of RemoveOutOfCameraBehaviour, on the chunk's end point instead of a Transform
    protected override void Update() {
        Camera cam = Camera.main;
        // E.g. camera at y=250 and end point at y=140 gives 110 > 100, so the chunk is destroyed.
        // With no main camera, nothing is removed.
        if (cam != null && cam.transform.position.y - chunkData.endPoint.y > REMOVE_DISTANCE) {
            AttachedEntity.Destroy();
        }
    }

    protected override void OnEntityDestroyed() {
        for (int i = 0; i < pathData.pathLines.Count; i++) {
            // pathLines and vectorLinesAddedToPathLine are read by the same index, so they must
            // stay the same length.
            pathData.pathLines[i].RemoveLines(pathData.vectorLinesAddedToPathLine[i]);
        }

        foreach (InternalChunkPath path in chunkData.chunkInstance.pathLines) {
            // Lengths are reset before release, so a reused pooled prefab starts from zero.
            path.internalChunkPathLength = 0;
        }
        ObjectPoolHandler.Release(chunkData.chunkInstance.gameObject);
    }
}
