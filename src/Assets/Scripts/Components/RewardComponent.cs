/*
 * Holds a reward's item name, rarity bag, tier, currency amounts, and frame color (yellow by
 * default).
 */
using UnityEngine;

public class RewardComponent : IComponent
{
	public string itemName;
	public ChanceBag Rarities;
	public RewardTiers rewardTier;
	public int FreeCurrency { get; set;}
	public int PremiumCurrency { get; set;}
	
	public Color frameColor = Color.yellow;
}
