using IXVELIX;
using IXVELIX.Messages;
using IXVELIX.ObjectPooling;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps chunks spawning ahead of dusty, chaining each one onto the previous chunk's end point and
/// line.
/// </summary>
public class PathCreationBehaviour : EntityBehaviour {
    protected override bool UseUpdate() {
        return true;
    }

    const string chunkPath = "ObjectPooledPrefabs/Chunks/";
    const string actionPath = "Action";
    const string rewardPath = "Reward";
    const string testPath = "Test";
    const string startChunk = "StartChunk";
    const string tutorialPath = "tut";

    /// <summary>
    /// entity component connection
    /// </summary>
    [FillComponent]
    PathDataComponent pathManagerData { get; set; }
    [FillComponent]
    PocketSpawnComponent pocketSpawnData { get; set; }
    [FillComponent]
    ShieldPickupSpawnDataComponent shieldComponent { get; set; }
    /// <summary>
    /// transform of the dusty refrence for spawn calculation.
    /// </summary>
    Transform dustyTransform;

    //predicate for finding dusty
    static Func<IEntity, bool> dustyPredicate = e => e.HasComponent<DustyComponent>();

    /// <summary>
    /// Get the dusty transform and then remove the entity listener
    /// </summary>
    /// <param name="ent"></param>
    void GetDustyTransform(Entity ent) {
        dustyTransform = ent.GetComponent<ViewComponent>().View;

        // Removed after the first match, so only the first dusty found is used.
        Entity.RemoveEntityListener(dustyPredicate, GetDustyTransform);
    }

    /// <summary>
    /// What chunks are we using? Assigned by InitializePathNameList().
    /// </summary>
    List<string> ForwardPaths, ActionPaths;
    Queue<string> nextChunks = new Queue<string>();

    // test prefabs, not really used by main game but mostly for debug perposes.
    // a random one of these is queued after every random chunk.
    string[] testPrefabs;

    void EnableMirror(MSG unused) {
        pathManagerData.canMirror = true;
    }
    void DisableMirror(MSG unused) {
        pathManagerData.canMirror = false;
    }
    /// <summary>
    /// The end point must be set before the first SpawnChunk, since chunks start there.
    /// </summary>
    protected override void OnStarted() {
        MSGer.AddListener<MSGS.PATH_ENABLE_MIRROR>(EnableMirror);
        MSGer.AddListener<MSGS.PATH_DISABLE_MIRROR>(DisableMirror);
        MSGer.AddListener<MSGS.PATH_QUEUE_CHUNK>(QueueChunk);
        //initialize important settings.
        pathManagerData.endPoint = Vector3.up * 10.0f;

        /*  Get the dusty transform when dusty is availiable. This is used as a reference in distance calculations */
        Entity.AddEntityListener(dustyPredicate, GetDustyTransform);

        //go over any dustys in the scene
        Entity.FindEntities(dustyPredicate).ForEach(GetDustyTransform);

        // The first pocket sits at the origin, 5 units forward.
        Vector3 pocketOffset = Vector3.forward * 5.0f;
        //put a spawner at the beginning statically
        EntityFactory.GameWorld.Pocket.Create(Vector3.zero + pocketOffset, Vector3.up * 10.0f);

        //initialize the chunk type list
        InitializePathNameList();

        // -1 means no tutorial chunk is pending, so the normal start chunk is used. Otherwise the
        // run begins at "tut0".
        if(Singleton<Main>.Instance.PlayerData.tutorialChunk == -1) {
            SpawnChunk(startChunk);
        }
        else {
            SpawnChunk(tutorialPath + 0);
        }
    }

    protected override void OnEntityDestroyed() {
        Entity.RemoveEntityListener(dustyPredicate, GetDustyTransform);
        MSGer.RemoveListener<MSGS.PATH_ENABLE_MIRROR>(EnableMirror);
        MSGer.RemoveListener<MSGS.PATH_DISABLE_MIRROR>(DisableMirror);
        MSGer.RemoveListener<MSGS.PATH_QUEUE_CHUNK>(QueueChunk);
    }

    private void QueueChunk(MSGS.PATH_QUEUE_CHUNK msg) {
        // Queued names spawn before any random chunk, in first-in first-out order.
        nextChunks.Enqueue(msg.chunkName);
    }

    /// <summary>
    /// Name is self explanatory
    /// </summary>
    void InitializePathNameList() {
        //convert the string array into a list of strings
        ActionPaths = ReferenceGetter.GetReferenceNames<PathChunk>(chunkPath + actionPath).ToList();
        ForwardPaths = ReferenceGetter.GetReferenceNames<PathChunk>(chunkPath + rewardPath).ToList();
        // May be empty; SpawnRandomChunk checks the length before picking one.
        testPrefabs = ReferenceGetter.GetReferenceNames<PathChunk>(chunkPath + testPath);
    }

    /// <summary>
    /// Spawn the chunk with the given name at the current end point
    /// </summary>
    /// <param name="path"></param>
    Entity SpawnChunk(string path) {
        // When mirroring is allowed, each chunk is mirrored with a 1 in 2 chance.
        bool mirror = pathManagerData.canMirror == true && UnityEngine.Random.Range(0, 2) == 0;
        Entity pathChunk = EntityFactory.Path.PathChunk.Create(path, pathManagerData.endPoint, pathManagerData.endLine, pocketSpawnData, pathManagerData, shieldComponent, mirror);
        pathManagerData.chunks.Add(pathChunk);
        /* recording important information after the chunk is created. */
        pathManagerData.endPoint = pathChunk.GetComponent<ChunkDataComponent>().endPoint;
        pathManagerData.endLine = pathChunk.GetComponent<PathLinesComponent>().endLine;

        // The chunk leaves the list when it is destroyed.
        pathChunk.Messager.AddListener<MSGS.ENTITY_DESTROY>((msg) => {
            pathManagerData.chunks.Remove(pathChunk);
        });

        return pathChunk;
    }

    public void SpawnRandomChunk() {
        if (Singleton<Main>.Instance.PlayerData.tutorialChunk == -1) {
            // The cast truncates, e.g. a curve value of 2.7 gives 2. The counter then runs 0→1→2
            // with two action chunks, then one forward chunk resets it.
            int actionChunksInRow = (int)Difficulty.config.ActionChunksPerForwardChunk.Evaluate(Difficulty.Ratio);
            if (pathManagerData.actionChunksInRow >= actionChunksInRow) {
                pathManagerData.actionChunksInRow = 0;
                SpawnChunk(ForwardPaths.Random());
            }
            else {
                pathManagerData.actionChunksInRow++;
                SpawnChunk(ActionPaths.Random());
            }

            if (testPrefabs.Length > 0) {
                // A test chunk is queued after each random chunk, so it spawns next.
                nextChunks.Enqueue(testPrefabs.Random());
            }
        }
        else {
            // Tutorial chunks are named by index, e.g. tutorialChunk 3 spawns "tut3".
            SpawnChunk(tutorialPath + Singleton<Main>.Instance.PlayerData.tutorialChunk);
        }
    }

    protected override void Update() {
        // Nothing spawns until dusty's transform is known.
        if (dustyTransform != null) {
            //if the distance to dustys y-axis is less than 60, we need more chunks!
            if ((pathManagerData.endPoint.y - dustyTransform.position.y) < EntityFactory.Path.PathManager.MAX_SPAWN_DISTANCE) {
                // At most one chunk per frame; spawning continues on later frames until the end
                // point is far enough ahead.
                if (nextChunks.Count > 0) {
                    SpawnChunk(nextChunks.Dequeue());
                }
                else {
                    SpawnRandomChunk();
                }
            }
        }
    }
}
