/// <summary>
/// Game-wide enumerations for collision events, item tiers, jump stages, window types, reward
/// tiers, save outcomes, social networks and sprite ids.
/// </summary>
public enum CollisionEventType {
	OnTriggerEnter,
	OnTriggerExit,
	OnColliderEnter,
	OnColliderExit
}

public enum ItemEffectTier {
	Bit8,
	Bit16,
	Bit32,
	Bit64
}

public enum ItemTier {
	Mediocre,
	Advanced,
	Complex
}

public enum JumpStages {
	None,
	AimingCancel,
	AimingJump
}

/// <summary>
/// None is declared last, so default(PopupWindowType) is RewardScreen, not None.
/// </summary>
public enum PopupWindowType {
	RewardScreen,
	None
}

public enum RRItemType {
	Weapon,
	Pixel,
	Life
}

public enum RewardTiers {
	Free4Hour,
	Worn,
	Study,
	LimitedEdition
}

public enum SaveLoadCallback {
	Load,
	Save,
	Failure
}

public enum SocialMediaType {
	Facebook,
	Youtube,
	Twitter,
	Instagram,
	BandCamp
}

/// <summary>
/// Members have explicit values listed out of numeric order, so any cast to or from int depends on
/// these numbers and not on declaration order; None is -1, and the other values run from 0 to 25.
/// </summary>
public enum TmproID {
	None = -1,
	DustyFace = 1,
	Hand = 0,
	Star = 9,
	Swinger = 15,
	Chaser = 17,
	Patroller = 16,
	Facebook = 14,
	Plus = 13,
	MidChest = 5,
	BigChest = 6,
	Coin = 23,
	Shield = 22,
	Twitter = 12,
	Bob = 11,
	FacebookWhite = 3,
	Youtube = 2,
	GameCenter = 8,
	Upgrade = 18,
	NormalChest = 4,
	Instagram = 10,
	Gem = 19,
	GooglePlay = 21,
	Salvage = 20,
	Magnet = 24,
	FreeChest = 7,
	BandCamp = 25
}

public enum WindowType {
	None,
	PlayMode,
	PocketMode,
	Shop,
	Dusty,
	Transfer,
	Free,
	Settings,
	Gear,
	EndScreen,
	Pause,
	CountDown,
	Achievements,
	Tutorial,
	Credits,
	ItemInfo,
	PurchaseRedirect,
	Clear
}
