/*
 * Declares the message types for the game's MSG-based messaging, each deriving from MSG in
 * IXVELIX.Messages. Most carry only the fields a receiver needs, and the empty ones signal an
 * event by their type alone. They are grouped by area: player score and currency, platform
 * services, GUI windows and popups, ads, in-run feedback, in-app purchases, the reward item list,
 * settings, achievements, fullscreen windows, social, resources, shop, gameplay HUD and debug.
 */
using System.Collections.Generic;
using System;
using IXVELIX.Messages;
using UnityEngine;
namespace MSGS
{
    #region Player
    public class PLAYER_SCORE_UPDATED : MSG
    {
        public float score;
    }
    /// <summary>
    /// Carries a change together with the reason for it. PLAYER_SCORE_UPDATED carries the resulting
    /// total instead.
    /// </summary>
    public class PLAYER_SCORE_DELTA : MSG
    {
        public enum ScoreReasons
        {
            PATH_TRAVELLED,
            JUMPED,
            NEAR_MISS,
            ITEM_EFFECT,
        }
        public float deltaScore;
        public ScoreReasons scoreReason;
    }

    /// <summary>
    /// deltaFree is a float while the totals below are int, so a sender can pass a fractional
    /// amount here.
    /// </summary>
    public class PLAYER_FREE_CURRENCY_DELTA : MSG
    {
        public float deltaFree;
    }
    public class PLAYER_CURRENCY_FREE_UPDATED:MSG
    {
        public int newFree;
    }
    /// <summary>
    /// The per-session free amount is sent as its own total, separate from newFree.
    /// </summary>
    public class PLAYER_CURRENCY_FREE_SESSION_UPDATED : MSG
    {
        public int newSessionFree;
    }
    public class PLAYER_CURRENCY_PREMIUM_UPDATED : MSG
    {
        public int newPremium;
    }
    public class PLAYER_SAVE : MSG { }

    public class PLAYER_INITIALIZED : MSG
    {
        public PlayerDataComponent data;
    }

    /// <summary>
    /// Holds both sides of a save conflict in different forms: the local save as a
    /// PlayerDataComponent and the cloud save as a string.
    /// </summary>
    public class PLAYER_CONFLICTING_SAVES : MSG
    {
        public PlayerDataComponent local;
        public string cloudSave;
    }
    #endregion
    #region PLUGIN
    public class GAME_SERVICES_AND_CLOUD_READY : MSG
    {
    }
    public class ACHIEVEMENT_UNLOCKED : MSG
    {
        public string globalAchievementId;
    }
    #endregion
    #region GUI
    public class GUI_ON_PLAY : MSG { }
    public class GUI_OPEN : MSG
    {
        public WindowType windowTypeToOpen { get; set; }
        public WindowType prevOpenedWindowType;
    }
    public class GUI_CLOSE : MSG
    {
        public WindowType windowTypeToClose;
    }
    public class GUI_OPEN_POPUP : MSG
    {
        /// <summary>
        /// A message sent without setting popupToOpen therefore asks for a close.
        /// </summary>
        public PopupWindowType popupToOpen = PopupWindowType.None; // None means close 
    }
    public class GUI_SKIP_ENDSCREEN : MSG { }
    public class GUI_TOP_MENU_OPENED : MSG { }
    public class GUI_REWARD_SCREEN_OPENED : MSG { }
    public class GUI_REWARD_SCREEN_CLOSED : MSG { }
    public class GUI_GEAR_SCREEN_OPENED : MSG { }
    public class GUI_GEAR_ATTRIBUTE_OPENED : MSG { }
    /// <summary>
    /// OnClickHighlight and OnClickFade are plain delegate fields, so they are null whenever the
    /// sender leaves them unset.
    /// </summary>
    public class GUI_HIGHLIGHT_RECTTRANSFORM : MSG // for tutorials
    {
        public Vector3 offset;
        public RectTransform highlightArea;
        public Action OnClickHighlight;
        public Action OnClickFade;
    }
    public class GUI_UNHIGHLIGHT : MSG { }
    #endregion
    #region Ad
    public class GUI_AD_FINISHED:MSG { }
    public class GUI_AD_SKIP : MSG { }
    public class GUI_AD_FAIL : MSG { }
    #endregion
    #region Train
    public class GUI_EDGE_TINT : MSG // edge visual feedbacks
    {
        public Color color;
        public float duration;
    }
    public class GUI_UPDATE_STATUS_EFFECT : MSG
    {
        public Sprite statusSprite;
        public float effectTimeLeftRatio;
    }
    #endregion
    #region IAP
    /*For IAP Component */
    public class IAP_ATTEMPT_PURCHASE : MSG
    {
        public string uniqueStoreID;
    }
    public class IAP_STORE_META_DATA_DOWNLOADED : MSG
    {
        /// <summary>
        /// Passes on Unity IAP's IStoreController, through which receivers can read product data
        /// and start purchases.
        /// </summary>
        public UnityEngine.Purchasing.IStoreController storeController;
    }
    public class IAP_ITEM_META_DATA_UPDATED : MSG
    {
        public RealPurchaseComponent realPurchaseComponent;
    }
    public class IAP_ALL_ITEMS_CREATED : MSG { }

    /* Common messages */
    public class IAP_SUCCESE : MSG
    {
        /// <summary>
        /// Unity IAP's PurchaseEventArgs holds the purchased Product, from which its store ID can
        /// be read.
        /// </summary>
        public UnityEngine.Purchasing.PurchaseEventArgs purchaseArgs;
    }
    public class REDIRECT_PURCHASE : MSG
    {
        public int difference;
        public CurrencyType currencyType;
        /// <summary>
        /// This is a plain delegate field and is null unless the sender sets it.
        /// </summary>
        public Action OnPurchased;
    }
    #endregion
    #region Reward
    public class RR_ITEM_ADDED : MSG
    {
        public Entity itemEntity;
    }
    public class RR_ITEM_QUANTIY_DELTA : MSG
    {
        public int delta;
    }
    public class RR_ITEM_UPDATED : MSG { }
    public class RR_ITEM_REMOVED : MSG { }
    public class RR_ITEM_POPULATE_FROM_DESERIALIZED : MSG
    {
        public Dictionary<string, int> items;
    }
    public class RR_CHECK_CONNECTION : MSG
    {
        public string connectionID;
    }
    public class RR_CONNECTION_STATUS_UPDATED : MSG
    {
        public bool isConnected;
        public string message;
    }
    public class RR_ENTITY_SEND : MSG
    {
        public Entity entity;
    }
    public class RR_UPDATE_UPLOADED_CONTENT : MSG
    {
        /// <summary>
        /// The list reference is passed as is, so the sender and every receiver share the same
        /// instance.
        /// </summary>
        public List<Entity> entities;
    }
    #endregion
    #region Settings
    public class SETTINGS_PUSH_NOTIFICATIONS_CHANGED : MSG { }
    public class SETTINGS_PUSH_REFRESH : MSG { } // only refresh MAIN's notifications
    #endregion

    #region Achievement
    public class ACHIEVEMENTS_UPDATED : MSG
    {
        public List<RRCOMAchievement> achievements;
    }
    public class ACHIEVEMENT_CHASER_KILLED : MSG
    {
    }
    #endregion

    #region Discoveries
    public class SECRET_PATH_FOUND : MSG
    {
    }
    #endregion

    #region Fullscreen GUI
    public class GUI_FULLSCREEN_WINDOWBASE : MSG
    {
        public bool isOpening;
        public WindowBase windowBase;
    }
    public class GUI_BASEWINDOW_REGISTER : MSG
    {
        public WindowBase windowBase;
    }
    /// <summary>
    /// Unlike the two messages above, this names the window by its System.Type rather than an
    /// instance. A receiver has to resolve it to an instance, such as one sent earlier through
    /// GUI_BASEWINDOW_REGISTER.
    /// </summary>
    public class GUI_OPEN_WINDOWBASE : MSG
    {
        public System.Type windowBase;
    }
    #endregion
    #region Socials GUI 
    public class GUI_COMPETITIVE_RIVAL_UPDATED : MSG
    {
        public Entity Rival { get; set; }

    }
    public class GUI_COMPETITIVE_COMPETITOR_ADDED : MSG
    {
        public Entity Competitor { get; set; }
    }
    public class GUI_COMPETITIVE_COMPETITOR_REMOVED : MSG
    {
        public Entity Competitor { get; set; }
    }
    #endregion
    #region Resources GUI 
    /// <summary>
    /// The resource GUI messages carry the value as a string ready for display, while the
    /// PLAYER_CURRENCY_*_UPDATED messages carry the raw int.
    /// </summary>
    public class GUI_CURRENCY_FREE_UPDATED : MSG
    {
        public string Value { get; set; }
    }
    public class GUI_CURRENCY_FREE_SESSION_UPDATED : MSG
    {
        public string Value { get; set; }
    }
    public class GUI_CURRENCY_PREMIUM_UPDATED : MSG
    {
        public string Value { get; set; }
    }
    #endregion
    #region Shop GUI
    public class GUI_SHOP_ITEM_ADDED : MSG
    {
        public Entity Item { get; set; }
        /// <summary>
        /// The currency travels with each item, so one shop list can mix items priced in different
        /// currencies.
        /// </summary>
        public CurrencyType currency { get; set; }
    }
    public class GUI_SHOP_ITEM_REMOVED : MSG
    {
        public Entity Item { get; set; }
    }
    public class GUI_SHOP_ATTEMPT_PURCHASE : MSG { }
    public class GUI_SHOP_DISPLAY_CONFIRMATION : MSG
    {
        public Entity shopItem;
    }
    public class GUI_SHOP_PURCHASE_CONFIRMATION : MSG {
        public bool confirmed;
    }
    public class GUI_SHOP_PURCHASE_SUCCESE : MSG { }
    #endregion

    #region Gameplay GUI
    public class GUI_SHIELDS_UPDATED : MSG
    {
        /// <summary>
        /// The array length is set by the sender, with one bool per shield slot it reports.
        /// </summary>
        public bool[] shieldsActive { get; set; }
    }
    /// <summary>
    /// current, max and delta are sent together, so a receiver can size a bar from current/max and
    /// animate the change from delta without keeping its own state. For example, current 30 with
    /// max 120 fills a quarter of the bar.
    /// </summary>
    public class GUI_ENERGY_UPDATED:MSG
    {
        public float current;
        public float max;
        public float delta;

    }
    public class GUI_JUMP_COOLDOWN_UPDATED : MSG
    {
        /// <summary>
        /// Like shieldsActive, this array's length is chosen by the sender.
        /// </summary>
        public float[] ratios { get; set; }
    }
    public class GUI_JUMP_CHARGES : MSG
    {
        public int Charges { get; set; }
    }
    #endregion

    #region TESTING

    public class DEBUG_MESSAGE : MSG
    {
        public string msg { get; set; }
    }
    #endregion
}
