/// <summary>
/// Holds the ChaserRefs references for an entity; the component has no logic itself.
/// </summary>
public class ChaserComponent : IComponent
{
    public ChaserRefs references;
}
