using System;

/// <summary>
/// This attribute binds a quest behaviour to a quest component.
/// This attribute is used by the  QuestFactory in order to create the correct
/// types of components and behaviours
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class QuestComponentLinkAttribute : Attribute
{
    /// <summary>
    /// The quest behaviour assocated with the class
    /// </summary>
    public Type behaviourType;
    /// <summary>
    /// The constructor for the QuestComponentLink attribute
    /// </summary>
    /// <param name="behaviourType">Quest behaviour type to associate with the quest component</param>
    public QuestComponentLinkAttribute(Type behaviourType)
    {
        // The type is stored as given; by default the attribute cannot be repeated, so each class
        // carries one behaviour type.
        this.behaviourType = behaviourType;
    }
}
