/*
 * Runs the reward popup, which opens chests one pending reward at a time. Reaching the pocket with
 * rewards pending opens it. Opening posts REWARD_OPENED to the first reward and sets the tier
 * audio and colours, while ITEMS_REWARDED fills in the shown item or extra reward. Taps drive the
 * animator, and RewardClaimed either replays for the next reward or closes and unsubscribes.
 */
using System.Linq;
using IXVELIX.ObjectPooling;
using IXVELIX.Touching;
using UnityEngine;
using IXVELIX.Attributes.ValidityCheck;
using IXVELIX.Extensions;
using IXVELIX.Messages;

public class GUIWindowReward : GUIPopup
{
    /// <summary>
    /// Cached player, replaced whenever Main raises OnNewPlayer.
    /// </summary>
    private PlayerDataComponent player;
    [SerializeField] private Animator animator;
    [SerializeField] private Transform itemParent;
    [SerializeField] private GUIChest animatedChest;
    [SerializeField] private MonoColorLerpAnimation bgColor0;
    [SerializeField] private MonoColorLerpAnimation bgColor1;
    [SerializeField] private Transform parentGUIInfoAttribute;
    [SerializeField] private Transform additionalRewardGrid;
    [SerializeField] private MonoAnimationStateMachineReference monoAnimations = null;
    [SerializeField] private GUIMetaItemData rewardMetaData;
    [SerializeField] private MonoPlayAudio sfxShowReward = null;
    private bool debugToggle = true;
    GUIEquippableCartridge guiCartridge;
    GUIRRItem guiRRItem;
    /// <summary>
    /// Animator parameter names that OnTap and ReachedStateEnd use to fast-forward or to wait for a
    /// tap.
    /// </summary>
    private const string waitForInput = "WaitForInput";
    private const string userInteracted = "UserInteracted";
    private const string speed = "Speed";

    private enum RewardState
    {
        ShowChest = 0,
        OpenChest = 1,
        EndRewardSession = 2,
    }
    
    public override void Initialize()
    {
        base.Initialize();
        Singleton<Main>.Instance.OnNewPlayer += plr =>
        {
            player = plr;
        };
        
        player = Singleton<Main>.Instance.PlayerData;
        MSGer.AddListener<MSGS.DUSTY_POCKET_REACHED>(PocketReached);
        MSGer.AddListener<MSGS.ITEMS_REWARDED>(OnItemRewarded);

        // One pooled cartridge is created here and reused for every item reward; it can't be
        // clicked.
        guiCartridge = ObjectPoolHandler.Get<GUIEquippableCartridge>("GUI_EQUIP_CARTRIDGE");
        guiCartridge.transform.SetParent(itemParent.transform, false);
        guiCartridge.transform.localPosition = Vector3.zero;
        guiCartridge.clickable = false;

        guiCartridge.gameObject.SetActive(true);
    }

    private void PocketReached(MSGS.DUSTY_POCKET_REACHED msg)
    {
        if (player.pendingRewards.Count > 0)
        {
            MSGer.Post<MSGS.GUI_OPEN_POPUP>(outMsg => { outMsg.popupToOpen = PopupWindowType.RewardScreen; });
        }
    }

    public void OnItemRewarded(MSGS.ITEMS_REWARDED msg)
    {
        for (int i = 0; i < msg.items.Count; i++)
        {
            // RRItemComponent is checked first, so an entity with both components takes the
            // extra-reward path.
            if (msg.items[i].HasComponent<RRItemComponent>())
            {
                SetupRRItem(msg.items[i]);
            }
            else if (msg.items[i].HasComponent<ItemDataComponent>())
            {
                SetupItem(msg.items[i]);
            }
        }
    }

    public void SetExtraRewardAnimation(string name, string iconPath)
    {
        // Earlier extra rewards go back to the pool, so the grid holds only the latest one.
        ObjectPoolHandler.ReleaseAllChildren(additionalRewardGrid);
        var animationGui = ObjectPoolHandler.Get<GUIAdditionalReward>("AdditionalReward");
        animationGui.rewardImage.sprite = ReferenceGetter.GetReference<Sprite>(iconPath, false);
        animationGui.rewardTitel.text = name;
        animationGui.transform.SetParent(additionalRewardGrid.transform, false);
        animationGui.gameObject.SetActive(true);
    }

    public void SetupRRItem(Entity rrItem)
    {
        SetExtraRewardAnimation(rrItem.name, rrItem.GetComponent<IconComponent>().iconPath);
    }

    public void SetupItem(Entity item)
    {
        // Attribute rows from the previous item are released before the new rows are built.
        ObjectPoolHandler.ReleaseAllChildren(parentGUIInfoAttribute);
        ItemDataComponent itemComp = item.GetComponent<ItemDataComponent>();
        
        for (int i = 0; i < itemComp.itemEffects.Count; i++)
        {
            GUIEquipInfoAttribute attribute = ObjectPoolHandler.Get<GUIEquipInfoAttribute>("GUI_EQUIP_INFO_ATTRIBUTE");
            // Effects up to UpgradeLevel are Available, the next one is Next and the rest are
            // Unavailable. With UpgradeLevel 1 and four effects, that gives Available, Available,
            // Next, Unavailable.
            if (i <= itemComp.UpgradeLevel)
            {
                attribute.SetInfoAttributeState(itemComp.itemEffects[i], GUIEquipInfoAttribute.InfoAttributeState.Available);
            }
            else if(i == (itemComp.UpgradeLevel + 1))
            {
                attribute.SetInfoAttributeState(itemComp.itemEffects[i], GUIEquipInfoAttribute.InfoAttributeState.Next);
            }
            else 
            {
                attribute.SetInfoAttributeState(itemComp.itemEffects[i], GUIEquipInfoAttribute.InfoAttributeState.Unavailable);
            }
            attribute.transform.SetParent(parentGUIInfoAttribute, false);
            attribute.gameObject.SetActive(true);
        }

        guiCartridge.Item = item;
        rewardMetaData.SetMetaItemData(itemComp);
    }

    public void OnTap(TouchData touchData)
    {
        // While an animation is still playing, a tap sets Speed to 5. Once ReachedStateEnd has set
        // WaitForInput, a tap clears it and fires UserInteracted.
        if (!animator.GetBool(waitForInput))
        {
            animator.SetFloat(speed, 5);
        }
        else
        {
            animator.SetBool(waitForInput, false);
            animator.SetTrigger(userInteracted);
        }
    }

    public void ReachedStateEnd()
    {
        animator.SetBool(waitForInput, true);
        animator.SetFloat(speed, 1);
    }

    /// <summary>
    /// Opening posts GUI_REWARD_SCREEN_OPENED, which freezes the pocket idle timer, and subscribes
    /// OnTap until RewardClaimed finds no rewards left.
    /// </summary>
    public override void OpenWindow(MSGS.GUI_OPEN_POPUP msg)
    {
        base.OpenWindow(msg);
        if (msg.popupToOpen == popupWindowType)
        {
            MSGer.Post<MSGS.GUI_REWARD_SCREEN_OPENED>(omsg =>
            {
            });
            OpenReward();
            TouchHandler.Instance.Subscribe(TouchPatterns.OnTapDown, OnTap);
        }
    }

    public void OpenReward()
    {
        
        // Always works on the first pending reward; with none pending, nothing is set up.
        if (player.pendingRewards.Count > 0)
        {
            MSGer.Post<MSGS.AUDIO_PLAY>(msg => { msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Voice/RewardVoice"); });
            
            Entity reward = player.pendingRewards.First();
            RewardComponent rewardComp = reward.GetComponent<RewardComponent>();
            var tier = rewardComp.rewardTier;
            var path = EntityFactory.Reward.rewardVisuals[rewardComp.rewardTier].whole;
            
            var sprite = ReferenceGetter.GetReference<Sprite>(path, false);

            // Study and Free4Hour use the tier 2 chest sound, LimitedEdition uses tier 3, and
            // every other tier uses tier 1.
            switch (rewardComp.rewardTier)
            {
                case RewardTiers.Study:
                case RewardTiers.Free4Hour:
                    sfxShowReward.AudioConfig = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/OpenReward/ChestOpenTier2");
                    break;
                case RewardTiers.LimitedEdition:
                    sfxShowReward.AudioConfig = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/OpenReward/ChestOpenTier3");
                    break;
                default:
                    sfxShowReward.AudioConfig = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/OpenReward/ChestOpenTier1");
                    break;
            }
            
            animatedChest.RewardTier = tier;
            reward.Messager.PostMessage<MSGS.REWARD_OPENED>(msg => { });
            bgColor0.colorLerpAnimation.toColor = rewardComp.frameColor;
            bgColor1.colorLerpAnimation.toColor = rewardComp.frameColor;
        }
    }

    /// <summary>
    /// With rewards still pending, the animations are reset and the animator restarts with Play(0)
    /// for the next chest. Otherwise taps are unsubscribed, the popup closes, and
    /// GUI_REWARD_SCREEN_CLOSED lets the pocket idle timer run again.
    /// </summary>
    public void RewardClaimed()
    {
        if (player.pendingRewards.Count > 0)
        {
            monoAnimations.ForceReset();
            animator.Play(0);
            OpenReward();
        }
        else
            {
            TouchHandler.Instance.UnSubscribe(TouchPatterns.OnTapDown, OnTap);
            OpenWindow(false);
            MSGer.Post<MSGS.GUI_REWARD_SCREEN_CLOSED>(msg =>
            {
            });
        }
    }
}
