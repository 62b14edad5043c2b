/*
 * Extension-method shortcuts that forward a GameObject or a Transform to ObjectPoolHandler's
 * release calls.
 */
using IXVELIX.ObjectPooling;
using UnityEngine;

namespace IXVELIX
{
    public static class ObjectPoolExtensions
    {
        public static void Release(this GameObject gameObject)
        {
            ObjectPoolHandler.Release(gameObject);
        }

        public static void ReleaseAllChildren(this Transform parentTransform)
        {
            ObjectPoolHandler.ReleaseAllChildren(parentTransform);
        }
    }
}
