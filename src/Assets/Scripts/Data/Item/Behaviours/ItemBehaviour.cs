/*
 * Runs an item's upgrade cycle and its other actions in response to messages on the item's entity.
 * Upgrade, FinishNow and SpeedUp spend player currency, record analytics events, change
 * upgradeCompleteTime on the shared ItemDataComponent and post saves. When funds fall short, they
 * post REDIRECT_PURCHASE with a callback that retries the purchase. Update runs only while an
 * upgrade is in progress, and RefreshLevel raises the level once the completion time has passed.
 */
using System;
using DeltaDNA;
using MSGS;
using IXVELIX.Messages;
using UnityEngine;

public class ItemBehaviour : EntityBehaviour
{
	protected override bool UseUpdate()
	{
		return true;
	}

	[FillComponent]
	private ItemDataComponent data { get; set; }

	/// <summary>
	/// Registers every handler; if loaded data already has an upgrade running, Start resumes Update
	/// so its completion is still detected.
	/// </summary>
	protected override void OnEntityAttached()
	{
		AttachedEntity.Messager.AddListener<ITEM_VIEWED>(ViewedItem);
		AttachedEntity.Messager.AddListener<ITEM_SET_FAVORITE>(SetFavoriteStatus);
		AttachedEntity.Messager.AddListener<ITEM_REFRESH_LEVEL>(RefreshLevel);
		AttachedEntity.Messager.AddListener<ITEM_UPGRADE_LEVEL>(Upgrade);
		AttachedEntity.Messager.AddListener<ITEM_SPEEDUP>(SpeedUp);
		AttachedEntity.Messager.AddListener<ITEM_PREMIUM_FINISH>(FinishNow);
		// The flag is changed before RefreshLevel so effects up to the current level take the new
		// equipped state.
		AttachedEntity.Messager.AddListener<ITEM_EQUIPPED>((unused) =>
		{
			data.equippped = true;
			RefreshLevel(null);
			MSGer.Post<AUDIO_PLAY>((msg) => msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Cartridge/CartridgeEquipAudio"));
		});
		AttachedEntity.Messager.AddListener<ITEM_UNEQUIPPED>((unused) =>
		{
			data.equippped = false;
			RefreshLevel(null);
			MSGer.Post<AUDIO_PLAY>((msg) => msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Cartridge/CartridgeUnequipAudio"));
		});
		AttachedEntity.Messager.AddListener<ITEM_SALVAGE>((msg) =>
		{
			Salvage();
		});

		MSGer.AddListener<SETTINGS_PUSH_NOTIFICATIONS_CHANGED>(PushSettingsChanged);

		if (data.upgradeInProgress)
		{
			Start();
		}
	}

	/// <summary>
	/// Moves upgradeCompleteTime to now; the level is raised later by RefreshLevel once Update sees
	/// the time has passed. Short of gems, the shortfall is requested: a price of 50 with 30 held
	/// gives a difference of 20, and a successful purchase calls FinishNow again.
	/// </summary>
	private void FinishNow(MSG unused)
	{
		int price = data.PremiumFinishNowPrice();

		PlayerDataComponent player = Main.Instance.PlayerData;
		if (player.PremiumCurrency >= price)
		{
			GameEvent transactionEvent = new GameEvent("transaction")
				.AddParam("transactionName", "Finish Upgrade")
				.AddParam("transactionType", "PURCHASE")
				.AddParam("productsReceived", new Product().AddItem("Finish Upgrade", "Finish Upgrade", 1))
				.AddParam("productsSpent", new Product().AddVirtualCurrency("Gems", "PREMIUM", price));

			DDNA.Instance.RecordEvent(transactionEvent);

			AttachedEntity.Messager.PostMessage<ITEM_UPGRADE_FINISH_NOW>((msg) => { });

			player.PremiumCurrency -= price;
			data.upgradeCompleteTime = DateTime.Now;
			AttachedEntity.Messager.PostMessage<ITEM_UPGRADE_COMPLETE>((msg) => { });
		}
		else
		{
			MSGer.Post<REDIRECT_PURCHASE>(msg =>
			{
				msg.currencyType = CurrencyType.Premium;
				msg.difference = price - player.PremiumCurrency;
				msg.OnPurchased = () => FinishNow(null);
			});
		}
	}
	private void Upgrade(MSG unused)
	{
		// One upgrade at a time and only below level 3, so UpgradeLevel + 1 indexes the next
		// effect, whose description goes into the notification.
		if (data.UpgradeLevel < 3 && data.upgradeInProgress == false)
		{
			int price = data.PriceCalculatorFree();

			PlayerDataComponent player = Main.Instance.PlayerData;
			if (player.FreeCurrency >= price)
			{
				GameEvent transactionEvent = new GameEvent("transaction")
					.AddParam("transactionName", "Start Upgrade")
					.AddParam("transactionType", "PURCHASE")
					.AddParam("productsReceived", new Product().AddItem("Start Upgrade", "Upgrade", 1))
					.AddParam("productsSpent", new Product().AddVirtualCurrency("Gold", "GRIND", price));

				DDNA.Instance.RecordEvent(transactionEvent);

				AttachedEntity.Messager.PostMessage<ITEM_PRE_UPGRADE_STARTED>((msg) => { });

				player.FreeCurrency -= price;
				data.upgradeInProgress = true;
				// A wall-clock moment, so the upgrade keeps progressing while the game is closed.
				data.upgradeCompleteTime = DateTime.Now + data.CalculateUpgradeTime();

				PushNotes.ScheduleItemNotification(data.upgradeCompleteTime, data.itemEffects[data.UpgradeLevel + 1].Description.NoTags());

				Start();
	
				MSGer.Post<PLAYER_SAVE>((msg) => { });
				AttachedEntity.Messager.PostMessage<ITEM_UPGRADE_STARTED>((msg) => { });
			}
			else
			{
				MSGer.Post<REDIRECT_PURCHASE>(msg =>
				{
					msg.currencyType = CurrencyType.Free;
					msg.difference = price - player.FreeCurrency;
					msg.OnPurchased = () => Upgrade(null);
				});
			}
		}
	}
	/// <summary>
	/// Allows one 60-minute cut per upgrade; RefreshLevel clears usedAdSpeedup on completion, and
	/// the notification is moved to the earlier time.
	/// </summary>
	private void SpeedUp(ITEM_SPEEDUP msg)
	{
		if (data.usedAdSpeedup == false)
		{
			data.upgradeCompleteTime = data.upgradeCompleteTime.AddMinutes(-60.0);
			data.usedAdSpeedup = true;

			PushNotes.ScheduleItemNotification(data.upgradeCompleteTime, data.itemEffects[data.UpgradeLevel + 1].Description.NoTags());
			MSGer.Post<PLAYER_SAVE>((unused) => { });
		}
	}
	private void SetFavoriteStatus(ITEM_SET_FAVORITE msg)
	{
		data.favorite = msg.toState;
		AttachedEntity.Messager.PostMessage<ITEM_FAVORITE_UPDATED>((x) => { });
		MSGer.Post<PLAYER_SAVE>(unused => { });
	}

	/// <summary>
	/// Reschedules the notification when the setting is on and an upgrade is running; otherwise
	/// removes it.
	/// </summary>
	private void PushSettingsChanged(MSG unused)
	{
		if (RRCOMSettings.Instance.PushItemUpgrade && data.upgradeInProgress)
		{
			PushNotes.ScheduleItemNotification(data.upgradeCompleteTime, data.itemEffects[data.UpgradeLevel + 1].Description.NoTags());
		}
		else
		{
			PushNotes.RemoveItemNotification(PushNotes.ItemUpgradedStart);
		}
	}

	/// <summary>
	/// While upgrading, refreshes the finish-now price each frame, then either completes through
	/// RefreshLevel or posts a tick; with no upgrade running, Stop turns Update off until the next
	/// Start.
	/// </summary>
	protected override void Update()
	{
		if (data.upgradeInProgress)
		{
			data.upgradeNowPrice = data.PremiumFinishNowPrice();
			if (DateTime.Now > data.upgradeCompleteTime)
			{
				RefreshLevel(null);
			}
			else
			{
				AttachedEntity.Messager.PostMessage<ITEM_UPGRADE_TICK>((msg) => { });
			}
		}
		else
		{
			Stop();
		}
	}

	private void Salvage()
	{
		GameEvent transactionEvent = new GameEvent("transaction")
			.AddParam("transactionName", "Finish Upgrade")
			.AddParam("transactionType", "SALE")
			.AddParam("productsReceived", new Product().AddVirtualCurrency("Gems", "PREMIUM", data.SellPrice))
			.AddParam("productsSpent", new Product().AddItem("Cartridge", "Cartridge", 1));

		DDNA.Instance.RecordEvent(transactionEvent);

		AttachedEntity.Messager.PostMessage<ITEM_PRE_SALVAGE>((msg) => { });

		Main.Instance.PlayerData.PremiumCurrency += data.SellPrice;

		MSGer.Post<AUDIO_PLAY>(msg => msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Cartridge/CartridgeSalvageAudio"));

		AttachedEntity.Destroy();
	}
	/// <summary>
	/// Unequips first if needed, then removes the item from the player's data.
	/// </summary>
	protected override void OnEntityDestroyed()
	{
		if (data.equippped)
		{
			Main.Instance.PlayerData.UnequipItem(AttachedEntity);
		}
		Main.Instance.PlayerData.RemoveItem(AttachedEntity);
	}
	/// <summary>
	/// Acts only on the first view, so the redraw and save happen once per item.
	/// </summary>
	public void ViewedItem(MSG unused)
	{
		if (data.haveViewed == false)
		{
			data.haveViewed = true;
			AttachedEntity.Messager.PostMessage<ITEM_REQUESTED_REDREAW>((msg) => { });
			MSGer.Post<PLAYER_SAVE>((msg) => { });
		}
	}
	/// <summary>
	/// The completion block clears upgradeInProgress, so it runs at most once per call. Effects up
	/// to UpgradeLevel get the equipped state. Example: level 1 with a finished upgrade becomes
	/// level 2, and effects 0 to 2 are set. An empty itemEffects list completes nothing.
	/// </summary>
	private void RefreshLevel(ITEM_REFRESH_LEVEL unused)
	{
		ItemEffectSystem.AttemptToInitialise();

		for (int i = 0; i < data.itemEffects.Count; i++)
		{
			if (data.upgradeInProgress && DateTime.Now > data.upgradeCompleteTime)
			{
				MSGer.Post<AUDIO_PLAY>(msg => msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Cartridge/UpgradeCompleteConfig"));
				data.upgradeInProgress = false;
				++data.UpgradeLevel;
				data.itemEffects[data.UpgradeLevel].SetState(data.equippped);
				AttachedEntity.Messager.PostMessage<ITEM_UPGRADE_COMPLETE>((msg) => { });
				data.usedAdSpeedup = false;
				MSGer.Post<PLAYER_SAVE>((msg) => { });
			}
			if (i <= data.UpgradeLevel)
			{
				data.itemEffects[i].SetState(data.equippped);
			}
		}
	}
}
