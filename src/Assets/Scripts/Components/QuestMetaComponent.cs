using FullSerializer;

/// <summary>
/// This component behaves as a weak reference for the quests component and is serialized to save the quest state
/// </summary>
[fsObject(MemberSerialization = fsMemberSerialization.OptIn)]
public class QuestMetaComponent : IComponent
{
    /// <summary>
    /// The quest component. This property is bound to 
    /// the save local attribute and ensures that the
    /// quests are correctly saved and loaded
    /// </summary>
    [SaveLocal]
    public QuestComponent questComponent { get; set; }
}
