/*
 * Builds one path chunk when its entity attaches. It takes a pooled PathChunk prefab by id and, if
 * the chunk is mirrored, flips its path points in X. It picks a random start path and a random end
 * path. It moves the chunk so the start path begins at chunkData.startPoint and records the end
 * point. It then turns every internal path into Vectrosity lines collected in PathLinesComponent.
 * After that it posts PATH_CHUNK_CREATED so the spawner behaviours on the same entity can place
 * content. The mirror flip is applied once more after that message.
 */
using IXVELIX;
using IXVELIX.ObjectPooling;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PathChunkSpawnBehaviour : EntityBehaviour {
    public override List<Type> GetIncompatibleBehaviours() {
        return null;
    }

    /// <summary>
    /// autofilling in case the manager and chunk lifetimes are not the same.
    /// </summary>
    [FillComponent]
    ChunkDataComponent chunkData { get; set; }
    [FillComponent]
    PathLinesComponent pathData { get; set; }

    protected override void OnEntityAttached() {
        PathChunk chunk = ObjectPoolHandler.Get<PathChunk>(chunkData.pathChunkId);

        //flip fields if set
        if (chunkData.Mirrored) {
            foreach (InternalChunkPath internalPath in chunk.pathLines) {
                // Flipping before picking start and end paths means positions and lines below are
                // all computed from the mirrored points.
                internalPath.pathPoints.FlipXLocal();
            }
        }

        InternalChunkPath startLine = chunk.StartPaths.Random();
        InternalChunkPath endLine = chunk.EndPaths.Random();

        // Offsets the chunk by the start point's local position. For example, startPoint (0,10,0)
        // and a local position of (1,0,0) put the chunk at (-1,10,0).
        chunk.transform.position = chunkData.startPoint - startLine.pathPoints[0].localPosition;

        // Reads the world position of the second-to-last point of the end path, after the chunk
        // has been moved, so the end path needs at least two points. The path creator continues
        // the next chunk from this point.
        chunkData.endPoint = endLine.pathPoints[endLine.pathPoints.Length - 2].position;

        chunk.gameObject.name = "[Run " + EntityFactory.Path.PathManager.count + "] " + chunkData.pathChunkId;
        chunk.gameObject.SetActive(true);

        foreach (InternalChunkPath path in chunk.pathLines) {
            PathLine line = null;
            // Only the start path reuses the PathLine stored in pathData.startLine, which joins it
            // to an existing line. Every other path, or a null startLine, gets a new PathLine.
            if (path == startLine) {
                line = pathData.startLine;
            }

            if (line == null) {
                line = new PathLine();
            }

            if (path == endLine) {
                // The line holding the end path becomes pathData.endLine. The path creator reads
                // it after spawning and passes it into the next chunk.
                pathData.endLine = line;
            }

            // Secret paths are drawn green; the others use their own colour.
            List<Vectrosity.VectorLine> newLines = CurveCreator.CreateLines(path.pathPoints, chunkData.startPoint, line, chunk.gameObject.name, !path.IsSecret ? path.color : Color.green, true, path.isStartPath, path.isEndPath);

            for (int x = 0; x < newLines.Count; x++) {
                // Adds this path's drawn length to internalChunkPathLength. The enemy spawner uses
                // it to place chasers by distance along the line.
                path.internalChunkPathLength += newLines[x].GetLength();
            }
            // Records how many vector lines this path added, one entry per internal path in loop
            // order.
            pathData.vectorLinesAddedToPathLine.Add(newLines.Count);

            line.AddLines(newLines, chunk.gameObject.name);

            path.pathLine = line;
            line.CanJump = path.CanJump;
            line.IsSecret = path.IsSecret;

            pathData.pathLines.Add(line);
        }

        // Stored before the message is posted, so listeners such as the enemy spawner can read
        // chunkData.chunkInstance.
        chunkData.chunkInstance = chunk;

        AttachedEntity.Messager.PostMessage<MSGS.PATH_CHUNK_CREATED>(delegate (MSGS.PATH_CHUNK_CREATED  msg) {
            msg.pathChunk = chunk;
        });

        if (chunkData.Mirrored) {
            foreach (InternalChunkPath internalPath in chunk.pathLines) {
                // FlipXLocal is applied again after the message, so PATH_CHUNK_CREATED handlers
                // run while the points are still flipped.
                internalPath.pathPoints.FlipXLocal();
            }
        }
    }


    protected override bool UseUpdate() {
        return false;
    }
}
