/// <summary>
/// Holds a single Entity reference; the component has no logic itself.
/// </summary>
public class EntityReferenceComponent : IComponent
{
    public Entity entity;
}
