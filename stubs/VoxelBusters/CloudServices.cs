// Stand-in for Voxel Busters Cross-Platform Native Plugins (cloud storage): a key-value store in a JSON file that every device (persistentDataPath) shares.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eCloudDataStoreValueChangeReason { SERVER, INITIAL_SYNC }

    // The shared file (CLOUD_DATA_PATH, else ./cloud) holds each key's value, the device that wrote it and a version;
    // each device keeps in its persistentDataPath the values it has seen and the keys it changed since it last synchronised.
    public class CloudServices
    {
        class Entry
        {
            public string Value, Device;
            public long Version;
        }

        class Store
        {
            public long Version;
            public Dictionary<string, Entry> Keys = new Dictionary<string, Entry>();
            public HashSet<string> Changed = new HashSet<string>();
        }

        public static event Action<bool> KeyValueStoreDidInitialiseEvent;
        public static event Action<bool> KeyValueStoreDidSynchroniseEvent;
        public static event Action<eCloudDataStoreValueChangeReason, string[]> KeyValueStoreDidChangeExternallyEvent;

        string device;
        Store local;

        Store Local
        {
            get
            {
                string d = Application.persistentDataPath;
                if (d != device)
                {
                    device = d;
                    local = File.Exists(LocalFile) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(LocalFile)) : new Store();
                }
                return local;
            }
        }

        string LocalFile { get { return Path.Combine(device, "cloudcache.json"); } }

        public void Initialise()
        {
            Exchange(false);
        }

        public void Synchronise()
        {
            Exchange(true);
        }

        public string GetString(string key)
        {
            Entry e;
            return Local.Keys.TryGetValue(key, out e) ? e.Value : null;
        }

        public void SetString(string key, string value)
        {
            Entry e;
            var store = Local;
            store.Keys[key] = new Entry { Value = value, Device = device, Version = store.Keys.TryGetValue(key, out e) ? e.Version : 0 };
            store.Changed.Add(key);
            Save();
        }

        void Save()
        {
            File.WriteAllText(LocalFile, JsonConvert.SerializeObject(local));
        }

        // Takes the values other devices wrote since this one last saw them (unless changed here since), and with push writes this device's changes.
        void Exchange(bool push)
        {
            var mine = Local;
            string dir = Environment.GetEnvironmentVariable("CLOUD_DATA_PATH");
            dir = string.IsNullOrEmpty(dir) ? "cloud" : dir;
            Directory.CreateDirectory(dir);
            FileStream fs = null;
            for (int i = 0; fs == null; i++)
                try { fs = new FileStream(Path.Combine(dir, "keyvaluestore.json"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
                catch (IOException) { if (i > 200) throw; Thread.Sleep(10); }
            string[] changed;
            using (fs)
            {
                var shared = JsonConvert.DeserializeObject<Store>(new StreamReader(fs).ReadToEnd()) ?? new Store();
                Entry seen;
                changed = shared.Keys.Where(p => p.Value.Device != device && !mine.Changed.Contains(p.Key)
                    && (!mine.Keys.TryGetValue(p.Key, out seen) || seen.Version < p.Value.Version)).Select(p => p.Key).ToArray();
                foreach (string k in changed) mine.Keys[k] = shared.Keys[k];
                if (push)
                {
                    foreach (string k in mine.Changed) (shared.Keys[k] = mine.Keys[k]).Version = ++shared.Version;
                    mine.Changed.Clear();
                    fs.SetLength(0);
                    var w = new StreamWriter(fs);
                    w.Write(JsonConvert.SerializeObject(shared));
                    w.Flush();
                }
            }
            Save();
            if (!push || changed.Length > 0)
            {
                var answer = new GameObject("NPBinding").AddComponent<Answer>();
                answer.initialised = !push;
                answer.reason = push ? eCloudDataStoreValueChangeReason.SERVER : eCloudDataStoreValueChangeReason.INITIAL_SYNC;
                answer.keys = changed;
            }
            if (push && KeyValueStoreDidSynchroniseEvent != null) KeyValueStoreDidSynchroniseEvent(true);
        }

        // As on a device, the plugin's object answers Initialise and tells of another device's changes on a later frame, never inside the call.
        class Answer : MonoBehaviour
        {
            internal bool initialised;
            internal eCloudDataStoreValueChangeReason reason;
            internal string[] keys;

            void Update()
            {
                Destroy(gameObject);
                if (initialised && KeyValueStoreDidInitialiseEvent != null) KeyValueStoreDidInitialiseEvent(true);
                if (keys.Length > 0 && KeyValueStoreDidChangeExternallyEvent != null) KeyValueStoreDidChangeExternallyEvent(reason, keys);
            }
        }
    }
}
