/*
 * Saves the player's data as JSON when a global PLAYER_SAVE message arrives. The save runs at the
 * end of the frame through a coroutine wrapper, and a request that arrives while that wrapper is
 * still running starts nothing new. A save stamps the local save time and serializes the data. If
 * the cloud service is in use, it writes the string under SAVE_KEY and asks for a sync. It then
 * always writes the string to disk. When the cloud store reports a successful sync, the online
 * timestamp is set to the local one and only the local file is rewritten.
 */
using IXVELIX;
using IXVELIX.Coroutines;
using IXVELIX.Messages;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class PlayerSaveBehaviour : EntityBehaviour {
    public const string SAVE_KEY = "save";

    public override List<Type> GetIncompatibleBehaviours() {
        return null;
    }

    static DateTime onlineSaveTimestamp = DateTime.Now;

    [FillComponent]
    PlayerDataComponent data { get; set; }

    CoroutineWrapper waitToSave;

    protected override bool UseUpdate() {
        return true;
    }

    /// <summary>
    /// Static path built from Application.persistentDataPath. SaveLocal writes a sibling file with
    /// ".tmp" added to this path.
    /// </summary>
    public static string savePath = Application.persistentDataPath + "/playerdata.json";

    protected override void OnEntityAttached() {
        MSGer.AddListener<MSGS.PLAYER_SAVE>(SaveMessageReceived);
        // The wrapper is built once, here, around the end-of-frame routine. SaveMessageReceived
        // relies on its isRunning flag to skip requests while a save is pending.
        waitToSave = new CoroutineWrapper(SaveAtEndOfFrame());
        VoxelBusters.NativePlugins.CloudServices.KeyValueStoreDidSynchroniseEvent += CloudServices_KeyValueStoreDidSynchroniseEvent;
    }

    protected override void OnEntityDestroyed() {
        MSGer.RemoveListener<MSGS.PLAYER_SAVE>(SaveMessageReceived);
        VoxelBusters.NativePlugins.CloudServices.KeyValueStoreDidSynchroniseEvent -= CloudServices_KeyValueStoreDidSynchroniseEvent;
    }

    void SaveMessageReceived(MSG unused) {
        if (!waitToSave.isRunning) {
            waitToSave.Start();
        }
    }

    IEnumerable SaveAtEndOfFrame() {
        // Waiting for the end of the frame lets every change made in the frame of the request
        // reach the data before it is serialized.
        yield return new WaitForEndOfFrame();
        Save();
    }
    
    void Save() {
        // Set before GetData so the serialized string already carries the new local timestamp.
        data.SaveTimestapLocal = DateTime.Now;
        //String of the entire save data
        string saveString = GetData();
        //save to the cloud!
        if (GameServiceAndCloudInitializer.UsingCloudService) {
            // The cloud write and Synchronise are only requests. The success result arrives later
            // through CloudServices_KeyValueStoreDidSynchroniseEvent.
            NPBinding.CloudServices.SetString(SAVE_KEY, saveString);
            NPBinding.CloudServices.Synchronise();
        }

        //save to the disk/local (always do this)
        SaveLocal(saveString);
    }

    private string GetData() {
        return Serializer.ToJSON(data);
    }

    void SaveLocal(string saveString) {
        // The complete text goes to savePath plus ".tmp" first. SaveLoad.ReplaceWithTemporary then
        // puts it in place at savePath.
        File.WriteAllText(savePath + ".tmp", saveString);
        SaveLoad.ReplaceWithTemporary(savePath);
    }

    public void CloudServices_KeyValueStoreDidSynchroniseEvent(bool _succese) {
        if (_succese) {
            // Makes the stored data record that the online copy matches the last local save. The
            // data is re-serialized so the disk copy includes this change, but it is not sent to
            // the cloud again.
            data.SaveTimestampOnline = data.SaveTimestapLocal;
            SaveLocal(GetData());
        }
    }

    protected override void OnStarted() {
    }

    protected override void OnStopped() {
    }

    protected override void OnPreEntityDetached() {
    }
}
