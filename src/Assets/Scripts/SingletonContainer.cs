/*
 * Lazily creates one GameObject named SingletonContainer and reuses it, making a new one if the
 * previous one was destroyed.
 */
using UnityEngine;

public class SingletonContainer
{
    static GameObject container;
    public static GameObject GetContainer
    {
        get
        {
            if (container == null)
            {
                container = new GameObject("SingletonContainer");
            }
            return container;
        }
    }
}
