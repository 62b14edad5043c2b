// Stand-in for UnityEngine (Unity engine): Resources.
namespace UnityEngine
{
    public static class Resources
    {
        internal static void Reset() { }
    }
}
