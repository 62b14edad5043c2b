/*
 * Runs the top bar of the pocket screens: it shows the bar outside the run, shows the achievement
 * bonus as a percent, and swaps the settings button for a close button on sub-windows. The click
 * handlers open other windows or forward to settings and friends.
 */
using IXVELIX;
using IXVELIX.Attributes.ValidityCheck;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GUIWindowPocketTop : GUIWindow
{
    [SerializeField] private GameObject                expandedMenu = null;
    [SerializeField] private TextMeshProUGUI           achievementScore;
    [SerializeField] private Button                    closeButton;
    [SerializeField] private GameObject settingsButton = null;
    [SerializeField] private GameObject reportButton = null;

    public override void Initialize()
    {
        base.Initialize();
    }
    
    public void ReportBug()
    {
        GUIWindowSettings.Report();
    }

    public override void OpenWindow(MSGS.GUI_OPEN msg)
    {
        if (SpecialOpenConditions())
        {
            // Unlike the navigation bar, this bar stays visible during Pause but hides for Clear.
            bool outOfGame = msg.windowTypeToOpen != WindowType.PlayMode &&
                                    msg.windowTypeToOpen != WindowType.EndScreen &&
                                    msg.windowTypeToOpen != WindowType.Clear &&
                                    WindowType.CountDown != msg.windowTypeToOpen ;
                                    
            expandedMenu.SetActive(msg.windowTypeToOpen == WindowType.PocketMode);
            OpenWindow(outOfGame);
            // GetAchievementBonus is scaled by 100 and rounded, so 0.254 shows "25%".
            achievementScore.text = ((Singleton<Main>.Instance.PlayerData.GetAchievementBonus() * 100).ToString("0") + "%");
        }

        // This runs even when SpecialOpenConditions fails, so the close button follows every open
        // message.
        SetCloseButton(msg.windowTypeToOpen != WindowType.PocketMode, msg.windowTypeToOpen);
    }

    public void OnConnectClicked()
    {
        UserHandler.UpdateFriends();
    }

    public void OnEquipmentClicked()
    {
        OpenGUI((int) WindowType.Gear);
    }

    public void OnCurrencyClicked()
    {
        OpenGUI((int) WindowType.Shop);
    }

    public void OnAchievementsClicked()
    {
        OpenGUI((int) WindowType.Achievements);
    }

    public void OnAnimationInFinished()
    {
        IXVELIX.Messages.MSGer.Post<MSGS.GUI_TOP_MENU_OPENED>(msg =>
        {
        });
    }

    /// <summary>
    /// The close button appears for any window other than PocketMode and hides settings. Its old
    /// listeners are removed first so that repeated opens don't stack handlers. Closing from
    /// ItemInfo lands on Gear, and closing from anything else lands on PocketMode.
    /// </summary>
    public void SetCloseButton(bool toState, WindowType toOpen)
    {
        closeButton.gameObject.SetActive(toState);
        settingsButton.gameObject.SetActive(!toState);
        if (toState)
        {
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(() =>
            {
                previousWindows.Clear();
                OpenGUI(toOpen == WindowType.ItemInfo ? (int) WindowType.Gear : (int) WindowType.PocketMode);
            });
        }
    }
}
