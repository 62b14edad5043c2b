/*
 * Points pooling at the ObjectPooledPrefabs folder before initializing it, then sets pauseCycle.
 */
using IXVELIX.ObjectPooling;
using UnityEngine;

public class Pooler : ObjectPoolHandler {
    public static void Initialize() {
        prefabFolderPath = "ObjectPooledPrefabs";
        InitializeObjectPooling();
        pauseCycle = true;
    }
}
