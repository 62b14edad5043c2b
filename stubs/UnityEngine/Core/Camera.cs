// Stand-in for UnityEngine (Unity engine): Camera.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal static void Reset() { }
    }
}
