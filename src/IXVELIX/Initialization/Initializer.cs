/*
 * Runs start-up code found by reflection. Every static method marked InitializeMethod is invoked,
 * on classes in this assembly that carry InitializeClass directly, class by class in ascending
 * order value. Classes with equal order keep the sequence GetTypes returns, since OrderBy is
 * stable.
 */
using System;
using System.Linq;
using System.Reflection;

[AttributeUsage(AttributeTargets.Class)]
public class InitializeClassAttribute : Attribute
{
    public readonly int order;

    public InitializeClassAttribute(int order = 0)
    {
        this.order = order;
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class InitializeMethodAttribute : Attribute
{
}

public static class Initializer
{
    public static void InitiateInitialization()
    {
        var classes = typeof(Initializer).Assembly.GetTypes()
            .Select(t => new { type = t, attribute = t.GetCustomAttribute<InitializeClassAttribute>(false) })
            .Where(c => c.attribute != null)
            .OrderBy(c => c.attribute.order);
        foreach (var c in classes)
        {
            // DeclaredOnly skips inherited statics, and marked methods must take no parameters,
            // since Invoke passes none.
            foreach (MethodInfo method in c.type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (method.IsDefined(typeof(InitializeMethodAttribute), false))
                    method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }
}
