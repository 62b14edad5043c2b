/*
 * Stores an item's saved state and derives its upgrade, finish-now and sell prices and its upgrade
 * durations. The effect count sets the base price and the base time, and each upgrade level
 * multiplies both by three. The upgrade price also grows with the number of the player's items
 * currently upgrading, read from Main.Instance.PlayerData.
 */
using UnityEngine;
using System;
using FullSerializer;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This is FullSerializer opt-in mode: members without an explicit opt-in attribute are left out of
/// serialization.
/// </summary>
[fsObject(MemberSerialization = fsMemberSerialization.OptIn)]
public class ItemDataComponent : IComponent
{
	[SaveLocal] //Important
	public bool equippped = false;

	[SaveLocal] //Important
	public bool favorite = false;

	[SaveLocal] //Important
	public bool upgradeInProgress = false;

	[SaveLocal] //Important
	public DateTime upgradeCompleteTime;

	[SaveLocal] //Important
	public int UpgradeLevel = 0;

	[SaveLocal]
	public List<ItemEffectInfo> itemEffects = new List<ItemEffectInfo> ();

	[SaveLocal]
	public bool usedAdSpeedup;

	[SaveLocal]
	public bool haveViewed;

    private int gameID;
    private GameDatabase.GameInfo gameInfo;
    
	public int upgradeNowPrice;

    /// <summary>
    /// The top level is one less than the effect count, so 3 effects allow levels 0–2.
    /// </summary>
    public bool FullyUpgraded
	{ 
		get { return UpgradeLevel >= itemEffects.Count - 1; }
	}

	[SaveLocal]
	public int GameID {
        get
        {
            return gameID;
        }
		set
		{
		    // A value of 0 picks a game by NormalTotalEffectScore, so itemEffects must be filled
		    // first; other values are looked up directly. Both paths refresh gameInfo.
		    if (value == 0)
		    {
                var gameData = GameDatabase.GetGame(NormalTotalEffectScore);
                gameInfo = gameData.Value;
		        gameID = gameData.Key;
		    }
		    else
		    {
		        gameID = value;
                gameInfo = GameDatabase.GetGame(gameID);
            }

		}
	}

	public GameDatabase.GameInfo GameInfo
	{
		get
		{
			if (gameInfo == null)
			{
				Debug.LogError ("No Game Info was found. Remember to set GameID? Current GameID is: " + GameID);
			}
			return gameInfo;
		}
	}

	//Important
	public bool IsReadyForNextUpgrade
	{
		get
		{
            return !FullyUpgraded && !upgradeInProgress;
        }
	}
	
	//Important
	public int UpgradePrice
	{
		get{ return PriceCalculatorFree();}
	}

	public int SellPrice
	{
		get { return GetSellPrice(); }
	}

	public TimeSpan UpgradeTimeLeft
    {
	    get
	    {
	        return upgradeCompleteTime - DateTime.Now; 
	    }
	}

	public string GetFormattedUpgradeTimeLeft
	{
		get{return FormatTimeSpan (UpgradeTimeLeft);}
	}
	
	
	/// <summary>
	/// Formats the full duration of the current level as total hours, not the time left; for
	/// example, 90 minutes gives "1.5".
	/// </summary>
	public string GetSimpleFormattedUpgradeTimeLeft
	{
		get{return SimpleFormatTimeSpan (UpgradeTime);}
	}
	
	public TimeSpan UpgradeTime{get{return CalculateUpgradeTime ();}}
	
	public string GetFormattedUpgradeTime
	{
		get{ return FormatTimeSpan (UpgradeTime);}
	}
	
	/// <summary>
	/// Hours excludes whole days, so a span of 25 hours shows as "01:00:00".
	/// </summary>
	public string FormatTimeSpan(TimeSpan span)
	{
		return 	span.Hours.ToString ("00")+":"+span.Minutes.ToString ("00")+":"+span.Seconds.ToString ("00");
	}
	
	public string SimpleFormatTimeSpan(TimeSpan span)
	{
		return 	span.TotalHours.ToString ();
	}

	public bool IsSellable{
		get{return !favorite && !equippped && !upgradeInProgress;}
	}
	

	/// <summary>
	/// Effect counts 2, 3 and 4 give 400, 800 and 1600; any other count gives -1.
	/// </summary>
	public int GetItemBaseProgressPrice()
	{
		int basePrice = 0;
		switch(itemEffects.Count){
		case 2:
			basePrice = 400; break;
		case 3:
			basePrice = 800; break;
		case 4:
			basePrice = 1600; break;
		default:
			basePrice = -1;
			break;
		}
		return basePrice;
	}

	/// <summary>
	/// Counts upgrading items in the unequipped list and in the non-null equipped slots, including
	/// this item.
	/// </summary>
	public int ActiveUpgradeCount()
	{
		int count = 0;
		var playerData = Main.Instance.PlayerData;
	    count = playerData.unequippedItems.Count( x => x.GetComponent<ItemDataComponent>().upgradeInProgress == (bool) true);
		for (int i = 0; i != playerData.equippedItems.Length; i++) 
		{
			if (playerData.equippedItems[i] != null)
			{
				var itemComp = playerData.equippedItems[i].GetComponent<ItemDataComponent>();
				if (itemComp.upgradeInProgress)
				{
					count++;
				}
			}
		}
		return count;
	}
	
	public int PriceCalculatorFree()
	{
		int startupQueueCount = ActiveUpgradeCount ();
		int basePrice = GetItemBaseProgressPrice();
		var nextUpgradeIndex = UpgradeLevel + 1;
		float multiplier = 1;
		
		// Each active upgrade adds 0.5, then 1.0, then 1.5, and so on: 2 active upgrades give a
		// multiplier of 2.5. With 3 effects at level 1, the price is 800 × 3 × 2.5 = 6000.
		for (int i = 0; i < startupQueueCount; i++) {
			multiplier += 0.5f*i+0.5f;
		}

		float price = nextUpgradeIndex == 0? basePrice : basePrice * Mathf.Pow(3, UpgradeLevel);
		price*= multiplier;

		return (int)price;
	}
		
	
	public int PremiumFinishNowPrice(){
		TimeSpan span = upgradeCompleteTime - DateTime.Now;
		return PremiumFinishNowPrice(span);
	}
	
	/// <summary>
	/// Charges one per whole remaining minute and goes negative once the completion time has
	/// passed.
	/// </summary>
	public int PremiumFinishNowPrice(TimeSpan remaining){
		int budget = 1;
		int moneyPrice = (int)remaining.TotalMinutes * budget;
		return moneyPrice;
	}

	public int GetSellPrice()
	{
		// For example, 3 effects at level 2 have taken 60 + 180 = 240 minutes, which gives 240/10
		// + 3×2 = 30.
		var sellPrice = PremiumFinishNowPrice (CalculatePassedUpgradeTime()) / 10f + itemEffects.Count * 2;
	    return Mathf.RoundToInt(sellPrice);
	}
	
	public TimeSpan CalculatePassedUpgradeTime()
	{
		TimeSpan timePassed = new TimeSpan();
		for (int i = 0; i < UpgradeLevel; i++)
		{
			timePassed = timePassed.Add (CalculateUpgradeTime (i));
		}
		return timePassed;
	}

	public TimeSpan CalculateUpgradeTime(int toUpgradeLevel)
	{
	    var varietyCount = itemEffects.Count - 1;
        
        int baseMinutes;
	    // With 4 effects, level 2 takes 120 × 3² = 1080 minutes.
	    switch (varietyCount)
	    {
            case 1:
                baseMinutes = 30;
	            break;
            case 2:
                baseMinutes = 60;
	            break;
            case 3:
                baseMinutes = 120;
	            break;
            default:
                baseMinutes = 60;
	            break;
        }

        var minutesToUpgrade = baseMinutes * (int)Math.Pow(3, toUpgradeLevel);
        var newTime = new TimeSpan(0, minutesToUpgrade, 0);

        return newTime;
	}
	
	public TimeSpan CalculateUpgradeTime()
	{
		return CalculateUpgradeTime(UpgradeLevel);
	}
	
	public float NormalTotalEffectScore{
		get{
			return itemEffects.Sum(x => x.EffectPower) / 4;
		}
	}
}
