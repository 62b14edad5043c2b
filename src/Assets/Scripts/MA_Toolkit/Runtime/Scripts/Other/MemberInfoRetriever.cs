using System;
using System.Linq.Expressions;

/// <summary>
/// Simple utility class that allows you to retrieve the name of a member from an expression.
/// </summary>
public static class MemberInfoRetriever
{
    /// <summary>
    /// Example usage: string name = MemberInfoRetriever.GetName(() => UI.Behaviors.SomeHandlerClass.ConstantIdentifier);
    /// name is now "ConstantIdentifier"
    /// </summary>
    public static string GetName<T>(Expression<Func<T>> i) {
        // Throws InvalidCastException unless the lambda body is a bare field or property access; a
        // method call or constant fails here.
        MemberExpression body = (MemberExpression)i.Body;
        return body.Member.Name;
    }
}
