/*
 * Walks a new player through four GUI tutorial steps, using the player's tutorialGUI counter as
 * the current step. Setup reads that counter and subscribes the matching DoN handler to a GUI
 * message, and the handler posts a highlight over one control plus a tutorial text box. Clicking
 * the highlight increments the counter, calls Setup again to arm the next step, clears the
 * highlight and forwards the click to the real control. A value of -1 means finished, and Setup
 * then unsubscribes every step handler.
 */
using UnityEngine;
using IXVELIX.Messages;
using UnityEngine.UI;
using System.Linq;

public class GUITutorial : MonoBehaviour, GUIInitialize
{
    /// <summary>
    /// Set from Main's PlayerData in Initialize or from the OnNewPlayer event; Setup reads it
    /// without a null check.
    /// </summary>
    PlayerDataComponent player;
    [SerializeField] private Canvas canvas;

    [Header("0 - Free 4hour chest")]
    [SerializeField] GameObject menuTopExpandedAnimation;
    [SerializeField] RectTransform freeChestButton;

    [Header("1 - Gear screen after receiving chest")]
    [SerializeField] RectTransform gearScreenButton;

    [Header("2 - Highlight some gear to equip")]
    [SerializeField] GUIScreenGear guiGearMenu;

    [Header("3 - Look at item attributes")]
    [SerializeField] GUIEquipInfoPanel itemAttributeScreen;
    [SerializeField] Button upgradeButton;

    public GUITutorial() { }

    /// <summary>
    /// Subscribes to OnNewPlayer first so a later player change re-runs Setup; if a player already
    /// exists, Setup runs immediately.
    /// </summary>
    public void Initialize()
    {
        Singleton<Main>.Instance.OnNewPlayer += GetPlayer;
        player = Singleton<Main>.Instance.PlayerData;
        if (player != null)
            Setup();
        
    }

    void GetPlayer(PlayerDataComponent plr)
    {
        player = plr;
        Setup();
    }

    /// <summary>
    /// Arms exactly one step based on the counter. Any other value, such as 4 after the last step
    /// completes, is turned into -1.
    /// </summary>
    void Setup()
    {
        if(player.tutorialGUI == -1)
        {
            UnSetup0();
            UnSetup1();
            UnSetup2();
            UnSetup3();
        }
        else if (player.tutorialGUI == 0)
            Setup0();
        else if (player.tutorialGUI == 1)
            Setup1();
        else if (player.tutorialGUI == 2)
            Setup2();
        else if (player.tutorialGUI == 3)
            Setup3();
        else
            player.tutorialGUI = -1;
    }

    /// <summary>
    /// Both helpers post messages with empty initializers, so the message type alone tells
    /// listeners to clear the highlight or the text.
    /// </summary>
    void RemoveHighlight()
    {
        MSGer.Post<MSGS.GUI_UNHIGHLIGHT>((unused) => { });
    }

    void RemoveText()
    {
        MSGer.Post<MSGS.TUTORIAL_MSG_CLOSE>((closeTut) => { });
    }

    #region Free Chest
    public void Setup0()
    {
        MSGer.AddListener<MSGS.GUI_OPEN>(Do0);
    }

    public void UnSetup0()
    {
        MSGer.RemoveListener<MSGS.GUI_OPEN>(Do0);
    }

    /// <summary>
    /// Acts only when PocketMode opens and the player's separate tutorialStage is -1. On any other
    /// GUI_OPEN it returns and stays subscribed, which is why removal is done by hand on the next
    /// line.
    /// </summary>
    void Do0(MSGS.GUI_OPEN inMsg)
    {
        if (inMsg.windowTypeToOpen != WindowType.PocketMode || Singleton<Main>.Instance.PlayerData.tutorialStage != -1)
            return;
        MSGer.RemoveListener<MSGS.GUI_OPEN>(Do0);
        MSGer.Post<MSGS.GUI_HIGHLIGHT_RECTTRANSFORM>((msg) =>
        {
            msg.highlightArea = freeChestButton;
            msg.OnClickFade = null;
            // The counter is advanced and Setup arms step 1's GUI_REWARD_SCREEN_CLOSED listener
            // before the real button click is invoked, so the listener is already in place when
            // the click takes effect.
            msg.OnClickHighlight = () => {
                player.tutorialGUI += 1;
                RemoveText();
                RemoveHighlight();
                Setup();
                freeChestButton.GetComponent<Button>().onClick.Invoke();
            };
        });

        MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>((msg) =>
        {
            msg.Title = "Free Chest!";
            msg.Description = "Every 4 hours there is a free chest available for you. Click the button to receive it!";
            msg.UseProgress = false;
            msg.positionBottom = true;
            msg.moveAnimation = true;
        });

    }
    #endregion

    #region Gear Button
    /// <summary>
    /// One-shot listener: the first time the reward screen closes, Do1 highlights the gear screen
    /// button.
    /// </summary>
    void Setup1()
    {
        MSGer.AddListenerOneShot<MSGS.GUI_REWARD_SCREEN_CLOSED>(Do1);
    }

    public void UnSetup1()
    {
        MSGer.RemoveListener<MSGS.GUI_REWARD_SCREEN_CLOSED>(Do1);
    }

    void Do1(MSG unused)
    {
        MSGer.Post< MSGS.GUI_HIGHLIGHT_RECTTRANSFORM> ((msg) =>
        {
            msg.highlightArea = gearScreenButton;
            msg.OnClickFade = null;
            msg.OnClickHighlight = () => {
                player.tutorialGUI += 1;
                Setup();
                RemoveHighlight();
                gearScreenButton.GetComponent<Button>().onClick.Invoke();
            };
        });

        MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>((msg) =>
        {
            msg.Title = "Gear Screen!";
            msg.Description = "You've just received an item. Items can be equipped, upgraded or sold in the gear screen.";
            msg.UseProgress = false;
            msg.positionBottom = false;
            msg.moveAnimation = true;
        });
    }
    #endregion

    #region Highlight Gear
    void Setup2()
    {
        MSGer.AddListenerOneShot<MSGS.GUI_GEAR_SCREEN_OPENED>(Do2);
    }

    public void UnSetup2()
    {
        MSGer.RemoveListener<MSGS.GUI_GEAR_SCREEN_OPENED>(Do2);
    }

    void Do2(MSG unused)
    {
        // Forces a canvas layout pass so the gear list items have current positions before one is
        // picked for highlighting.
        Canvas.ForceUpdateCanvases();

        // Prefers the first item with exactly two effects and falls back to the first item of any
        // kind. With no items at all, the tutorial is ended by setting -1.
        GUIEquippableCartridge guiEquip = guiGearMenu.guiItems.FirstOrDefault(x => x.Item.GetComponent<ItemDataComponent>().itemEffects.Count == 2);
        if (guiEquip == null)
        {
            guiEquip = guiGearMenu.guiItems.FirstOrDefault();
            if (guiEquip == null)
            {
                Debug.LogError("No gear found for GuiTutorial step 2");
                player.tutorialGUI = -1;
                return;
            }
        }
        MSGer.Post<MSGS.GUI_HIGHLIGHT_RECTTRANSFORM>((hl) => {
            hl.highlightArea = guiEquip.cartridgeVisuals.GetComponent<RectTransform>();
            hl.OnClickFade = null;
            hl.OnClickHighlight =
                () => {
                    Debug.Log("Gear item clicked");
                    RemoveHighlight();
                    player.tutorialGUI += 1;
                    Setup();
                    // Setup arms the GUI_GEAR_ATTRIBUTE_OPENED listener before OnItemClicked runs,
                    // so it is in place if that click opens the attribute panel.
                    guiEquip.OnItemClicked();
                };
        });

        MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>((tut) => 
        {
            tut.Title = "You have an item!";
            tut.Description = "Items have effects that can help you when playing. Click on the item to see the effects.";
            tut.UseProgress = false;
            tut.positionBottom = true;
            tut.moveAnimation = true;
        });
    }
    #endregion

    #region Gear attribute
    void Setup3()
    {
        MSGer.AddListenerOneShot<MSGS.GUI_GEAR_ATTRIBUTE_OPENED>(Do3);
    }

    public void UnSetup3()
    {
        MSGer.RemoveListener<MSGS.GUI_GEAR_ATTRIBUTE_OPENED>(Do3);
    }

    /// <summary>
    /// Chains four highlight stages through nested actions: attribute row 0, attribute row 1, the
    /// upgrade button, then the equip button. In the two attribute stages, a click on either the
    /// faded area or the highlight advances; in the two button stages, only a click on the
    /// highlight does.
    /// </summary>
    void Do3(MSG unused)
    {
        // Requires attributeParent to have at least two children; both rows are read once, when
        // the panel opens.
        RectTransform attr1 = itemAttributeScreen.attributeParent.GetChild(0).GetComponent<RectTransform>();
        RectTransform attr2 = itemAttributeScreen.attributeParent.GetChild(1).GetComponent<RectTransform>();
        // Runs last: it advances the counter from 3 to 4, and Setup then turns 4 into -1, ending
        // the tutorial.
        System.Action moveOn = () =>
        {
            player.tutorialGUI += 1;
            Setup();
            RemoveHighlight();
            RemoveText();
        };
        System.Action equip = () => {

            MSGer.Post<MSGS.GUI_HIGHLIGHT_RECTTRANSFORM>((msg) =>
            {
                msg.highlightArea = itemAttributeScreen.equipButton.GetComponent<RectTransform>();
                msg.OnClickFade = null;
                msg.OnClickHighlight = () =>
                {
                    // moveOn runs before the equip click, so the tutorial is already finished when
                    // the equip button acts.
                    moveOn();
                    itemAttributeScreen.equipButton.onClick.Invoke();
                };
            });
            MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>((tut) =>
            {
                tut.Title = "Equipping items!";
                tut.Description = "To equip the item tap the Equip button.";
                tut.UseProgress = false;
                tut.positionBottom = false;
                tut.moveAnimation = true;
            });
        };
        System.Action explainUpgrade = () =>
        {
            // Grants 400 free currency as soon as the upgrade explanation appears, matching the
            // text's gift of coins for one upgrade, and shows a floating 400 at the panel.
            Singleton<Main>.Instance.PlayerData.FreeCurrency += 400;
            FactoryFloatyText.CreateCurrencyFloatyText(400, CurrencyType.Free, true, itemAttributeScreen.transform.position);
            MSGer.Post<MSGS.GUI_HIGHLIGHT_RECTTRANSFORM>((msg) =>
            {
                msg.highlightArea = upgradeButton.GetComponent<RectTransform>();
                msg.OnClickFade = null;
                msg.OnClickHighlight = () =>
                {
                    // The upgrade click happens first, then equip() posts the highlight on the
                    // equip button along with its text.
                    upgradeButton.onClick.Invoke();
                    equip();
                };
            });
            MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>((tut) =>
            {
                tut.Title = "Upgrading an item!";
                tut.Description = "Here, kid, I had just enough coins for an upgrade laying around. Click the button to start the upgrade.";
                tut.UseProgress = false;
                tut.positionBottom = false;
                tut.moveAnimation = true;
            });
        };
        System.Action fade2 = () => {
            MSGer.Post<MSGS.GUI_HIGHLIGHT_RECTTRANSFORM>((msg) =>
            {
                msg.highlightArea = attr2;
                msg.OnClickFade = explainUpgrade;
                msg.OnClickHighlight = explainUpgrade;
            });
            MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>((tut) =>
            {
                tut.Title = "Item Effects!";
                tut.Description = "This item effect is not unlocked. To unlock it you must upgrade the item.";
                tut.UseProgress = false;
                tut.positionBottom = false;
                tut.moveAnimation = true;
            });
        };
        MSGer.Post<MSGS.GUI_HIGHLIGHT_RECTTRANSFORM>((hl) => 
        {
            hl.highlightArea = attr1;
            hl.OnClickFade = fade2;
            hl.OnClickHighlight = fade2;
        });

        MSGer.Post<MSGS.TUTORIAL_MSG_SHOW>((tut) =>
        {
            tut.Title = "Item Effects!";
            tut.Description = "This is an unlocked item effect. Not all item effects are unlocked.";
            tut.UseProgress = false;
            tut.positionBottom = false;
            tut.moveAnimation = true;
        });
    }
    #endregion
}
