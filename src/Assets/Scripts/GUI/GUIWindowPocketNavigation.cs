/*
 * Shows the pocket navigation bar on every window except in-run ones. It marks the gear button
 * with a count of unviewed unequipped items and toggles between a section and PocketMode. Each
 * open message decides which button is highlighted, and highlighting the gear button advances a
 * one-step tutorial.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class GUIWindowPocketNavigation : GUIWindow
{
    [SerializeField] private TextMeshProUGUI gearNotificationCounter;
    [SerializeField] private GameObject gearNotificationBackground;
    [SerializeField] private GameObject shopButton;
    [SerializeField] private GameObject gearButton;
    [SerializeField] private GameObject questButton;
    [SerializeField] private GameObject rrButton;

    private List<GameObject> buttons;
    private const float BUTTON_SIZE_BIG = 225;
    private const float BUTTON_SIZE_SMALL = 175;

    public override void Initialize()
    {
        base.Initialize();
        buttons = new List<GameObject>()
        {
            shopButton, gearButton, questButton, rrButton
        };

        // Reaching the pocket always posts a PocketMode open, and each created item refreshes the
        // badge.
        IXVELIX.Messages.MSGer.AddListener<MSGS.DUSTY_POCKET_REACHED>(msg =>
        {
            IXVELIX.Messages.MSGer.Post<MSGS.GUI_OPEN>(outMsg => { outMsg.windowTypeToOpen = WindowType.PocketMode; });
        });

        IXVELIX.Messages.MSGer.AddListener<MSGS.ITEM_CREATED>(msg => { SetNotifications(); });
    }

    /// <summary>
    /// Counts unequipped items that have not been viewed yet. The badge hides at zero and caps its
    /// text, so 12 items show "+9". Nothing changes while PlayerData is null.
    /// </summary>
    private void SetNotifications()
    {
        if (Singleton<Main>.Instance.PlayerData != null)
        {
            var count = Singleton<Main>.Instance.PlayerData.unequippedItems.Where(x => !x.GetComponent<ItemDataComponent>().haveViewed).Count();
            var active = count > 0;
            gearNotificationBackground.gameObject.SetActive(active);

            if (active)
            {
                gearNotificationCounter.text = count <= 9 ? count.ToString() : "+9";
            }
        }
    }

    public override void OpenWindow(MSGS.GUI_OPEN msg)
    {
        if (!SpecialOpenConditions())
        {
            return;
        }

        // The bar is hidden only for PlayMode, EndScreen, Pause and CountDown. Every other window
        // type shows it and refreshes the badge.
        var outOfGame = msg.windowTypeToOpen != WindowType.PlayMode &&
                        msg.windowTypeToOpen != WindowType.EndScreen &&
                        msg.windowTypeToOpen != WindowType.Pause &&
                        WindowType.CountDown != msg.windowTypeToOpen;
        OpenWindow(outOfGame);

        if (outOfGame)
        {
            SetNotifications();
        }
        
        // Each section window maps to one button, and any other type passes null.
        if (msg.windowTypeToOpen == WindowType.Shop)
        {
            HighlightButton(shopButton);
        }
        else if (msg.windowTypeToOpen == WindowType.Gear)
        {
            HighlightButton(gearButton);
        }
        else if (msg.windowTypeToOpen == WindowType.Dusty)
        {
            HighlightButton(questButton);
        }
        else if (msg.windowTypeToOpen == WindowType.Transfer)
        {
            HighlightButton(rrButton);
        }
        else
        {
            HighlightButton(null);
        }
    }
    
    /// <summary>
    /// Clicking the button for the window that is last in previousWindows clears the history and
    /// goes back to PocketMode, so a second tap closes the section. Otherwise the window opens
    /// normally.
    /// </summary>
    public void ButtonClicked(int windowType)
    {
        WindowType type = (WindowType) windowType;
        if (previousWindows.Count > 0 &&
            previousWindows.LastFast() == type)
        {
            previousWindows.Clear();
            IXVELIX.Messages.MSGer.Post<MSGS.GUI_OPEN>(msg => { msg.windowTypeToOpen = WindowType.PocketMode; });
        }
        else
        {
            OpenGUI(windowType);
        }
    }

    /// <summary>
    /// Only the gear button does anything here. When tutorialGUI is 1 it moves to 2 and the
    /// tutorial highlight and message close, so this step runs once.
    /// </summary>
    public void HighlightButton(GameObject button)
    {
        if (button == gearButton)
        {
            var playerData = Singleton<Main>.Instance.PlayerData;
            if (playerData.tutorialGUI == 1)
            {
                playerData.tutorialGUI++;
                IXVELIX.Messages.MSGer.Post<MSGS.GUI_UNHIGHLIGHT>(msg => { });
                IXVELIX.Messages.MSGer.Post<MSGS.TUTORIAL_MSG_CLOSE>(msg => { });
            }
        }
    }
}
