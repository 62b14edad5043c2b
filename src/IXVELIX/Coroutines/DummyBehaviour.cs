/*
 * Provides one lazily created host object for coroutines and a LateUpdate event; the first
 * instance to wake becomes the host.
 */
using System;
using UnityEngine;

public class DummyBehaviour : MonoBehaviour
{
    static DummyBehaviour host;

    public event Action OnLateUpdate;

    public static DummyBehaviour Host
    {
        get
        {
            // AddComponent runs Awake at once, which sets host before it is returned.
            if (host == null)
                new GameObject("DummyBehaviour").AddComponent<DummyBehaviour>();
            return host;
        }
    }

    void Awake()
    {
        if (host == null) host = this;
        Singleton<DummyBehaviour>.Instance = this;
    }

    void LateUpdate()
    {
        if (OnLateUpdate != null) OnLateUpdate();
    }
}
