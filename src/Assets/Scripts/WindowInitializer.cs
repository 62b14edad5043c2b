/*
 * In Awake, calls Initialize on every GUIInitialize among its children, including inactive ones.
 */
using UnityEngine;

public class WindowInitializer : MonoBehaviour {

    void Awake()
    {
        GUIInitialize[] allGuiInitialize = GetComponentsInChildren<GUIInitialize>(true);
        foreach (GUIInitialize cur in allGuiInitialize)
        {
            cur.Initialize();
        }
    }
}
