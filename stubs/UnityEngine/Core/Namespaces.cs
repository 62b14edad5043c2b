// Stand-in for UnityEngine (Unity engine): namespaces the code imports; FormerlySerializedAs is the only member kept.
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
namespace UnityEngine.SceneManagement { static class ImportedOnly { } }
namespace UnityEngine.Assertions { static class ImportedOnly { } }
namespace UnityEngine.Sprites { static class ImportedOnly { } }
