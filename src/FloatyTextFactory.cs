/*
 * Builds preset floating text popups for currency changes, rewards and item effects. Each method
 * calls FloatyText.Create and chains helper setters that fix size, color fade and upward motion.
 * Currency text is signed and tinted by direction, rewards are yellow, and item effects appear at
 * a fixed offset from the GUI canvas.
 */
using System;
using IXVELIX;
using IXVELIX.Interpolations;
using IXVELIX.ObjectPooling;
using UnityEngine;

public static class FactoryFloatyText
{
	static Func<float, float> att;
	public static FloatyText.FloatyTextHelper CreateCurrencyFloatyText(int quantity, CurrencyType currencyType, bool isReceiving, Vector3 position)
	{
		string sign = !isReceiving ? "-" : "+";
		string formattedText = CurrencyTypeHelper.GetCurrencyInfo(currencyType).FormattedSpriteNumber;
		// The sign comes only from isReceiving, so a quantity of 5 while paying reads "-5 "
		// followed by the currency's sprite text.
		return CurrencyFloatyTextSettings(FloatyText.Create(sign + quantity + " " + formattedText, position), isReceiving);
	}

	static FloatyText.FloatyTextHelper CurrencyFloatyTextSettings(this FloatyText.FloatyTextHelper ft, bool isReceiving)
	{
		// The start color marks direction, green for receiving and red for paying, and it fades
		// toward transparent white.
		return ft.LifetimeMinimum(0).SizeStart(0.5f).SizeEnd(1).ColorEnd(new Color(1, 1, 1, 0))
			.ColorLerpDelay(0.4f).SizeLerpDuration(0.5f).ColorStart(!isReceiving ? Color.red : Color.green)
			.PositionLerpDuration(0.5f).PositionEndLocal(Vector3.up * 5);
	}

	public static FloatyText.FloatyTextHelper CreateRewardFloatyText(RewardTiers rewardTier, Vector3 position)
	{
		// A tier alone shows as a count of one, "+1" plus its sprite.
		return FactoryFloatyText.CreateRewardFloatyText(1, rewardTier, position);
	}

	public static FloatyText.FloatyTextHelper CreateRewardFloatyText(int amount, RewardTiers rewardTier, Vector3 position)
	{
		string formattedText = "+" + amount + EntityFactory.Reward.GetVisuals(rewardTier).FormmatedSpriteID;
		return FloatyText.Create(formattedText, position)
			.LifetimeMinimum(1).SizeStart(0.5f).SizeEnd(0.75f).ColorEnd(new Color(1, 1, 1, 0))
			.ColorLerpDelay(0.6f).SizeLerpDuration(0.75f).ColorStart(Color.yellow)
			.PositionLerpDuration(0.25f).PositionEndLocal(Vector3.up * 5);
	}

	public static FloatyText.FloatyTextHelper CreateItemEffectFloatyText(string text)
	{
		// The identity interpolator makes the rise linear in time.
		return FloatyText.Create(text, Main.Instance.guiCanvas.transform.position + Vector3.up * 11 + Vector3.right)
			.SizeStart(0.4f).SizeEnd(0.2f).ColorStart(Color.yellow).ColorEnd(Color.white.SetAlpha(0)).ColorLerpDuration(1)
			.PositionEndLocal(Vector3.up * 2).PositionLerpInterpolator(t => t);
	}
}
