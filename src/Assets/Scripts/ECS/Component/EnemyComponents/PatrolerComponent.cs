/// <summary>
/// A component whose only state is one PatrollingRefs reference.
/// </summary>
public class PatrolerComponent : IComponent
{
    public PatrollingRefs refs;
}
