public class ScoreMultiplierRefs : BasePickupRef {}
