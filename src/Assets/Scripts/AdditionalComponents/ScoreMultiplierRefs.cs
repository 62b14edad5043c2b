/// <summary>
/// Pickup reference type with no members beyond its BasePickupRef base.
/// </summary>
public class ScoreMultiplierRefs : BasePickupRef {}
