/*
 * Two purchase-offer components answer the same ICurrency queries: one is sold for real money with
 * a preformatted price, and the other is priced in an in-game currency type.
 */
using UnityEngine;

public class RealPurchaseComponent : IComponent, ICurrency
{
	public string uniqueStoreID = string.Empty;
	
	public string formattedPriceData = string.Empty;	
	public int quantity = 0;

	public float savingPercent = 0;
	public CurrencyType currencyReceived;

	public string GetFormattedPrice()
	{
		return formattedPriceData;
	}

	public int GetQuantity(){
		return quantity;
	}
	
	public CurrencyType GetCurrencyType()
	{
		// Always Real here; the currency the buyer receives comes from CurrencyRewardType.
		return CurrencyType.Real;
	}
	
	public CurrencyType CurrencyRewardType()
	{
		return currencyReceived;
	}
}

public class VirtualPurchaseComponent : IComponent, ICurrency
{
	public int price;
	public CurrencyType currencyType;
	public int quantity = 0;

	public float savingPercent = 0;
	public CurrencyType currencyReceived;

	public string GetFormattedPrice()
	{
		// A price of 100 yields the currency's FormattedSpriteNumber, a space, then 100.
		return currencyType.GetCurrencyInfo().FormattedSpriteNumber + " " + price;
	}

	public int GetQuantity(){
		return quantity;
	}

	public CurrencyType GetCurrencyType()
	{
		return currencyType;
	}
	
	public CurrencyType CurrencyRewardType()
	{
		return currencyReceived;
	}
}
