/*
 * Shows every company from FactoryEarnFreeStuff as a pooled row with one claim button per
 * social-media entry, marking entries the player already claimed. Clicking a button opens the
 * entry's link and, if the entry is unclaimed, queues a GiveReward call in a shared callback. That
 * callback runs only when the application resumes from pause, so the reward follows the player's
 * return from the opened page. Init rebuilds all rows whenever a new player becomes current. A
 * separate Facebook button toggles UserHandler's connection, and its connect prompt is shown while
 * the player's Facebook reward is still unclaimed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using IXVELIX.Messages;

public class GUIEarnFreeStuff : GUIWindow
{
    private List<Entity> AllCompanies;
    private List<GameObject> AllCompanyObjects = new List<GameObject>();
    private List<GameObject> AllSocialMediaObjects = new List<GameObject>();
    private FactoryEarnFreeStuff CompanyGenerator;
    [SerializeField] private Transform ScrollField;
    /// <summary>
    /// Written on every pause change but not read anywhere in this class.
    /// </summary>
    private bool isPaused;
    /// <summary>
    /// Set by ClaimReward; OnApplicationPause requires it to be true before running the queued
    /// callback.
    /// </summary>
    private bool toClaim;

    [SerializeField] private Button facebookButton;
    [SerializeField] private TextMeshProUGUI facebookStatusText;
    [SerializeField] private TextMeshProUGUI facebookBodyText;
    [SerializeField] GameObject connectToFacebookGameObject;

    /// <summary>
    /// Accumulates GiveReward calls from unclaimed clicks; GiveReward clears it after the first
    /// invocation.
    /// </summary>
    private Action callback;

    private void Start()
    {
        CompanyGenerator = new FactoryEarnFreeStuff();
        AllCompanies = CompanyGenerator.CompanyEntities;

        // Subscribing before the null check means a player loaded later still gets rows, while an
        // already-loaded player is handled immediately.
        Main.Instance.OnNewPlayer += Init;
        if (Main.Instance.PlayerData != null)
            Init(Main.Instance.PlayerData);
    }
    private void Init(PlayerDataComponent playerData)
    {
        // Social-media buttons are children of company rows, so they are detached and released
        // first; otherwise they would go back to the pool still parented under a row.
        foreach (var item in AllSocialMediaObjects)
        {
            item.transform.SetParent(null, false);
            IXVELIX.ObjectPooling.ObjectPoolHandler.Release(item);
        }
        AllSocialMediaObjects.Clear();
        foreach (var item in AllCompanyObjects)
        {
            item.transform.SetParent(null, false);
            IXVELIX.ObjectPooling.ObjectPoolHandler.Release(item);
        }
        AllCompanyObjects.Clear();
        for (int i = 0; i < AllCompanies.Count; i++)
        {
            GameObject companyObj = IXVELIX.ObjectPooling.ObjectPoolHandler.Get("GUI_FREE_STUFF_COMPANY");
            AllCompanyObjects.Add(companyObj);
            GUIFreeStuffCompanyReferences companyObjReferences = companyObj.GetComponent<GUIFreeStuffCompanyReferences>();
            companyObjReferences.CompanyLogo.sprite = ReferenceGetter.GetReference<Sprite>(AllCompanies[i].
                GetComponent<CompanyDataComponent>().CompanyImageName, false);
            companyObj.SetActive(true);
            companyObj.transform.SetParent(ScrollField, false);
            List<SocialMediaData> allComponents = AllCompanies[i].GetComponent<SocialMediaComponent>().Components;

            for (int j = 0; j < allComponents.Count; j++)
            {
                GUIFreeStuffButtonTextFieldReferences smComponent = IXVELIX.ObjectPooling.ObjectPoolHandler.Get<GUIFreeStuffButtonTextFieldReferences>("GUI_FREE_STUFF_SOCIAL_MEDIA");
                // Claims are stored as a nested lookup, company name to platform type; both levels
                // must contain the key for the entry to count as claimed.
                bool claimed = playerData.SocialMediaClaimed.ContainsKey(AllCompanies[i].name) && playerData.SocialMediaClaimed[AllCompanies[i].name].ContainsKey(allComponents[j].Type);
                AllSocialMediaObjects.Add(smComponent.gameObject);
                smComponent.gameObject.SetActive(true);
                smComponent.transform.SetParent(companyObj.transform, false);
                smComponent.ClaimedObject.SetActive(claimed);
                smComponent.Reward.text = allComponents[j].GoldReward.ToString() + TmproIDRef.InlineString(TmproID.Coin) +
                    " " + allComponents[j].PremiumReward.ToString() + TmproIDRef.InlineString(TmproID.Gem);
                smComponent.SocialMediaType.text = allComponents[j].ImageName.Size(70)
                    + " " + allComponents[j].ActionName;
                // C# for-loop variables are shared across iterations, so the lambda captures these
                // per-iteration copies; capturing i and j directly would make every button use the
                // final loop values.
                int localSocialMediaID = j;
                int localCompanyID = i;
                // Pooled buttons may still hold listeners from an earlier Init; clearing them
                // stops one click from firing several stale claims.
                smComponent.button.onClick.RemoveAllListeners();
                smComponent.button.onClick.AddListener(
                    () => ClaimReward(allComponents[localSocialMediaID].URL, AllCompanies[localCompanyID].name,
                    allComponents[localSocialMediaID].Type,
                    allComponents[localSocialMediaID].GoldReward,
                    allComponents[localSocialMediaID].PremiumReward,
                    smComponent, playerData));
            }

        }

    }
    public void ClaimReward(string url, string company, SocialMediaType sType, int gold, int premium, GUIFreeStuffButtonTextFieldReferences references,
        PlayerDataComponent playerData)
    {
        toClaim = true;
        Application.OpenURL(url);
        bool claimed = playerData.SocialMediaClaimed.ContainsKey(company) && playerData.SocialMediaClaimed[company].ContainsKey(sType);
        Debug.Log(claimed);
        // Only unclaimed entries queue a payout; opening the link still happens for claimed ones.
        if (!claimed)
        {
            toClaim = true;
            // Using += means repeated clicks before resuming queue several GiveReward calls; each
            // call rechecks the claim state itself.
            callback += () => GiveReward(company, sType, gold, premium, references, playerData);
        }

        references.ClaimedObject.SetActive(claimed);
    }

    public void GiveReward(string company, SocialMediaType type, int gold, int premium, GUIFreeStuffButtonTextFieldReferences references,
        PlayerDataComponent data)
    {

        // Checked again at payout time because the state may have changed between the click and
        // the resume.
        bool claimed = data.SocialMediaClaimed.ContainsKey(company) && data.SocialMediaClaimed[company].ContainsKey(type);
        if (!claimed)
        {
            data.FreeCurrency += gold;
            data.PremiumCurrency += premium;
            // The claim is announced as a message rather than written here; the rest of the code
            // depends on that message for recording it.
            MSGer.Post<MSGS.FREE_REWARD_CLAIMED>(delegate (MSGS.FREE_REWARD_CLAIMED msg) { msg.company = company; msg.sType = type; });
            claimed = true;
            FloatyText.Create($"+{premium}{TmproIDRef.InlineString(TmproID.Gem)}\n+{gold}{TmproIDRef.InlineString(TmproID.Coin)}",
                references.transform.position)
            .LifetimeMinimum(0).SizeStart(0.5f).SizeEnd(1).ColorEnd(new Color(1, 1, 1, 0)).ColorLerpDelay(0.6f).SizeLerpDuration(0.75f).ColorStart(Color.yellow)
            .PositionLerpDuration(0.5f).PositionEndLocal(Vector3.up * 5).NumberFormat("0");
        }

        references.ClaimedObject.SetActive(claimed);
        // Clearing after the first run drops any other GiveReward calls still queued behind it in
        // the same invocation list.
        this.callback = null;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            isPaused = true;
        }
        else
        {
            isPaused = false;
            // Fires on resume only; a pause never triggers the payout.
            if (toClaim && callback != null)
                callback.Invoke();
        }

    }

    public override void Initialize()
    {
        base.Initialize();
        // One listener toggles: disconnect refreshes at once, while connect refreshes only in its
        // completion callback.
        facebookButton.onClick.AddListener(() =>
        {
            if (UserHandler.Connected)
            {
                UserHandler.Disconnect();
                RefreshFacebookButton();
            }
            else
            {
                UserHandler.Connect(() =>
                {
                    RefreshFacebookButton();
                });
            }
        });
    }
    private void RefreshFacebookButton()
    {
        connectToFacebookGameObject.SetActive(!Main.Instance.PlayerData.ClaimedFacebookReward);
    }
    public override void OpenWindow(MSGS.GUI_OPEN msg)
    {
        base.OpenWindow(msg);
        // OpenWindow receives open messages for every window type, so the refresh is limited to
        // messages aimed at this one.
        if (msg.windowTypeToOpen == windowType)
        {
            RefreshFacebookButton();
        }
    }
}
