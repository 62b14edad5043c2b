/*
 * Settings window that copies the stored values from RRCOMSettings into its toggles, control icon
 * and sensitivity slider in Initialize. It then attaches listeners that write each change back and
 * post messages for audio, push notifications, saving and restarting. From Initialize on, it also
 * collects error and exception log messages in a static list, which Report puts into a support
 * email. Opening the window re-syncs the notification toggles, subscribes them to change messages
 * and refreshes the Facebook button.
 */
using System;
using System.Collections.Generic;
using DeltaDNA;
using IXVELIX.Messages;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SpriteGlow;
using MSGS;
using IXVELIX.Extensions;
using VoxelBusters.NativePlugins;


public class GUIWindowSettings : GUIWindow
{
    /// <summary>
    /// Counts clicks on the version label for the easter egg messages; nothing resets it.
    /// </summary>
    int versionNumberClicks = 0;

    [SerializeField] GameObject hax;

    [SerializeField] ToggleButton musicButton;
    [SerializeField] ToggleButton soundButton;
    [SerializeField] ToggleButton voiceButton;
    [SerializeField] Button resetTutorialButton;

    [SerializeField] ToggleButton noteFreeChest;
    [SerializeField] ToggleButton noteDailyQuest;
    [SerializeField] ToggleButton noteUpgradeFinished;

    [SerializeField] Button facebookButton;
    [SerializeField] TextMeshProUGUI facebookButtonText;
    [SerializeField] TextMeshProUGUI facebookStatusText;

    [SerializeField, Header("Controls")] Button controlsSettingsButton;
    [SerializeField] Image controlSettingsIcon;
    [SerializeField] Sprite controlSettingsSameIcon;
    [SerializeField] Sprite controlSettingsOppositeIcon;
    [SerializeField] Slider launchSensitivitySlider;

    [SerializeField] Button supportButton;
    [SerializeField] Button privacyPolicyButton;
    [SerializeField] Button restorePurchaseButton;
    [SerializeField] Button versionNumberEasterEggButton;
    [SerializeField] TextMeshProUGUI versionNumber;
    float jumpDistancePercent = 0.1f;

	public override void Initialize()
	{
        base.Initialize();
        hax.gameObject.SetActive(false);

        // Errors are captured only from this point on, so anything logged before Initialize is
        // missing from Report.
        Application.logMessageReceived += Application_logMessageReceived;
        //Initialize audio
        this.musicButton.Toggled = RRCOMSettings.Instance.MusicOn;
        this.soundButton.Toggled = RRCOMSettings.Instance.SFXOn;
        this.voiceButton.Toggled = RRCOMSettings.Instance.VoiceOn;

        //initialize note buttons
        this.noteFreeChest.Toggled = RRCOMSettings.Instance.PushChestReady;
        this.noteDailyQuest.Toggled = RRCOMSettings.Instance.PushDailyQuest;
        this.noteUpgradeFinished.Toggled = RRCOMSettings.Instance.PushItemUpgrade;

        this.controlSettingsIcon.sprite = RRCOMSettings.Instance.SwipeControls ? controlSettingsSameIcon : controlSettingsOppositeIcon;
        // The slider is inverted against the stored sensitivity. With a maxValue of 10 and a
        // sensitivity of 3, the slider shows 7, and the listener below turns 7 back into 3.
        launchSensitivitySlider.value = launchSensitivitySlider.maxValue - RRCOMSettings.Instance.LaunchSensitivity;

        //Set the button events
        this.musicButton.onClick.AddListener(() =>
        {
            // MusicOn is read after the volume is written, so the stop or play branch follows what
            // the settings object reports back.
            RRCOMSettings.Instance.MusicVolume = musicButton.Toggled ? 1 : 0;
            if (!RRCOMSettings.Instance.MusicOn)
            {
                MSGer.Post<MSGS.AUDIO_STOP_TYPE>((MSGS.AUDIO_STOP_TYPE msg) =>
                {
                    msg.audioType = AudioConfig.AudioTypes.Music;
                });
            }
            else
            {
                MSGer.Post<MSGS.AUDIO_PLAY>((MSGS.AUDIO_PLAY msg) =>
                {
                    // Turning music back on restarts the menu music config rather than resuming an
                    // earlier track.
                    msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Music/MenuMusicConfig", true);
                });
            }
        });

        this.soundButton.onClick.AddListener(() =>
        {
            // Sound effects are only stopped when turned off; nothing is played when they are
            // turned on.
            RRCOMSettings.Instance.SFXVolume = soundButton.Toggled ? 1 : 0;
            if (!RRCOMSettings.Instance.SFXOn)
            {
                MSGer.Post<MSGS.AUDIO_STOP_TYPE>((MSGS.AUDIO_STOP_TYPE msg) =>
                {
                    msg.audioType = AudioConfig.AudioTypes.SFX;
                });
            }
        });

        this.voiceButton.onClick.AddListener(() =>
        {
            RRCOMSettings.Instance.VoiceVolume = voiceButton.Toggled ? 1 : 0;
        });

        this.resetTutorialButton.onClick.AddListener(() =>
        {
            // Puts the tutorial progress back to its starting values. It then closes this window
            // and pocket mode, posts a save and finally posts a restart, with the save posted
            // ahead of the restart.
            var playerData = Main.Instance.PlayerData;
            playerData.tutorialChunk = 1;
            playerData.tutorialStage = 0;
            playerData.tutorialGUI = -1;
            OpenWindow(false);

            MSGer.Post<MSGS.GUI_CLOSE>((MSGS.GUI_CLOSE msg) =>
            {
                msg.windowTypeToClose = WindowType.PocketMode;
            });

            MSGer.Post<MSGS.PLAYER_SAVE>((MSGS.PLAYER_SAVE msg) =>
            {

            });

             MSGer.Post<MSGS.GAME_RESTART_GAME>((MSGS.GAME_RESTART_GAME msg) =>
            {

            });
        });


        this.noteFreeChest.onClick.AddListener(() =>
        {
            // Each notification toggle stores only its own flag, and the change message makes
            // RefreshNoteButtons re-read all three.
            RRCOMSettings.Instance.PushChestReady = noteFreeChest.Toggled;
            MSGer.Post<MSGS.SETTINGS_PUSH_NOTIFICATIONS_CHANGED>((MSGS.SETTINGS_PUSH_NOTIFICATIONS_CHANGED msg) =>
            {
            });
        });

        this.noteDailyQuest.onClick.AddListener(() =>
        {
            RRCOMSettings.Instance.PushDailyQuest = noteDailyQuest.Toggled;
            MSGer.Post<MSGS.SETTINGS_PUSH_NOTIFICATIONS_CHANGED>((MSGS.SETTINGS_PUSH_NOTIFICATIONS_CHANGED msg) =>
            {

            });
        });

        this.noteUpgradeFinished.onClick.AddListener(() =>
        {
            RRCOMSettings.Instance.PushItemUpgrade = noteUpgradeFinished.Toggled;
            MSGer.Post<MSGS.SETTINGS_PUSH_NOTIFICATIONS_CHANGED>((MSGS.SETTINGS_PUSH_NOTIFICATIONS_CHANGED msg) =>
            {
            });
        });

        // Disconnecting refreshes the labels at once. Connecting refreshes them only in the
        // callback that UserHandler.Connect receives.
        facebookButton.onClick.AddListener(() => {
            if (UserHandler.Connected)
            {
                UserHandler.Disconnect();
                RefreshFacebookButton();
            }
            else
            {
                UserHandler.Connect(() => {
                     RefreshFacebookButton();
                });
            }
        });

        controlsSettingsButton.onClick.AddListener(() => {
            // Flips the control scheme; the "same" icon stands for SwipeControls being true.
            RRCOMSettings.Instance.SwipeControls = !RRCOMSettings.Instance.SwipeControls;
            if (RRCOMSettings.Instance.SwipeControls)
            {
                controlSettingsIcon.sprite = controlSettingsSameIcon;
            }
            else
            {
                controlSettingsIcon.sprite = controlSettingsOppositeIcon;
            }
        });

        launchSensitivitySlider.onValueChanged.AddListener((float x) => {
            RRCOMSettings.Instance.LaunchSensitivity = (launchSensitivitySlider.maxValue - launchSensitivitySlider.value);
        });

        supportButton.onClick.AddListener(() =>
        {
            Report();
        });

        privacyPolicyButton.onClick.AddListener(() =>
        {
            Application.OpenURL("http://games.example/surfatron-privacy-policy/");
        });

        restorePurchaseButton.onClick.AddListener(() =>
        {
            IAP.purchaser.RestorePurchases();
        });
        
        // Clicks 3 and 6 show warnings. After that, every multiple of 3 above 8 shows ":(", except
        // multiples of 24, which show "Midnight Delivery!". For example, 9, 12 and 21 give ":(",
        // 24 gives the delivery text, and 27 gives ":(" again.
        versionNumberEasterEggButton.onClick.AddListener(() => 
        {
            versionNumberClicks++;
            if(versionNumberClicks == 3)
            {
                FloatyText.Create("Don't click me!", transform.position).ColorStart(Color.red).SizeStart(0.5f).LifetimeMinimum(2.0f);
            }
            else if(versionNumberClicks == 6)
            {
                FloatyText.Create("Stop clicking!", transform.position).ColorStart(Color.red).SizeStart(0.5f).LifetimeMinimum(2.0f);
            }
            else if(versionNumberClicks > 8 && versionNumberClicks % 3 == 0 && versionNumberClicks % 24 != 0)
            {
                FloatyText.Create(":(", transform.position).ColorStart(Color.red).LifetimeMinimum(2.0f);
            }
            else if(versionNumberClicks % 24 == 0)
            {
                FloatyText.Create("Midnight Delivery!", transform.position).ColorStart(Color.red).LifetimeMinimum(4.0f);
            }
        });
    }

    /// <summary>
    /// The note toggles are synced before the listener is added, so they are correct even if no
    /// change message arrives. The Facebook state is refreshed only when the message targets this
    /// window's type.
    /// </summary>
    public override void OpenWindow(GUI_OPEN msg)
    {
        base.OpenWindow(msg);
        RefreshNoteButtons(null);
        MSGer.AddListener<MSGS.SETTINGS_PUSH_NOTIFICATIONS_CHANGED>(RefreshNoteButtons);
        if(msg.windowTypeToOpen == windowType)
        {
            RefreshFacebookButton();
        }
    }

    /// <summary>
    /// Colour and labels follow UserHandler.Connected at the moment of the call.
    /// </summary>
    void RefreshFacebookButton()
    {
        if (UserHandler.Connected)
        {
            facebookButton.targetGraphic.color = Color.green;
            facebookButtonText.text = "Disconnect";
            facebookStatusText.text = "Facebook (Connected)";
        }
        else
        {
            facebookButton.targetGraphic.color = Color.red;
            facebookButtonText.text = "Compete against your friends";
            facebookStatusText.text = "Facebook (not Connected)";
        }
    }

    //For Notes
    public void RefreshNoteButtons(MSG unused)
    {
        // Takes a MSG so it can serve as a message listener, and ignores the argument. It sets
        // each toggle from the stored setting and then redraws all three.
        this.noteFreeChest.Toggled = RRCOMSettings.Instance.PushChestReady;
        this.noteDailyQuest.Toggled = RRCOMSettings.Instance.PushDailyQuest;
        this.noteUpgradeFinished.Toggled = RRCOMSettings.Instance.PushItemUpgrade;

        this.noteDailyQuest.RedrawVisuals();
        this.noteFreeChest.RedrawVisuals();
        this.noteUpgradeFinished.RedrawVisuals();
    }

    private void Start()
    {
        // Shows the current version in brackets next to the word "Version".
        versionNumber.text = "Version " + VersionNumberGenerator.CurrentVersion.Brackets();
    }

    /// <summary>
    /// Static, so errors collected by any instance go into one list that Report reads; nothing here
    /// clears it.
    /// </summary>
    static List<string> errorLog = new List<string>();

    private void Application_logMessageReceived(string condition, string stackTrace, LogType type)
    {
        // Only errors and exceptions are kept, each with its type prefix, message and stack trace.
        if(type == LogType.Error || type == LogType.Exception)
        {
            errorLog.Add(type.ToString().Brackets() + " " + condition + "\n" + stackTrace);
        }
    }

	public static void Report()
        {
        
        // The body starts with the error count, followed by each entry after a blank line.
        string output = "Errors: " + errorLog.Count;
        foreach (string message in errorLog)
        {
            output += "\n\n" + message;
        }
        string game = "Surfatron";
        string email = "support@games.example";
        string newline = "\n\r";
        string escapedURL = WWW.EscapeURL(
            "Please describe your problem or feedback below here:" + newline
            + "<<<<< PLEASE DO NOT DELETE ANY OF THE FOLLOWING INFORMATION"
            + newline + "TIME = " + System.DateTime.Now.ToString()
            + newline + "GAME = " + game
            + newline + "VERSION = " + VersionNumberGenerator.CurrentVersion
            + newline + "UNITY VERSION = " + Application.unityVersion
            + newline + "PLAYER-ID = N/A"
            + newline + "LANGUAGE = " + Application.systemLanguage
            + newline + "DEVICE TYPE = " + SystemInfo.deviceType
            + newline + "DEVICE MODEL = " + SystemInfo.deviceModel
            + newline + "SYSTEM MEMORY = " + SystemInfo.systemMemorySize
            + newline + "OS = " + SystemInfo.operatingSystem
            + newline + "GAID = " + Singleton<DDNA>.Instance.UserID
            + newline + output
            + newline + ">>>>>"
            + newline
            + newline
        ).Replace("+", "%20");
        // The subject is the game name followed by "_Support", and the body holds the escaped
        // device report.
        Application.OpenURL("mailto:" + email + "?subject=" + game + "_Support&body=" + escapedURL);
    }
}
