// Stand-in for UnityEngine (Unity engine): 2D physics.
namespace UnityEngine
{
    public static class Physics2D
    {
        internal static void Step() { }
        internal static void Reset() { }
    }
}
