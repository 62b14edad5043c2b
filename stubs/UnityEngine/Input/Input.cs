// Stand-in for UnityEngine (Unity engine): Input.
namespace UnityEngine
{
    public static class Input
    {
        internal static void NextFrame() { }
        internal static void Reset() { }
    }
}
