/*
 * Lets the player choose between a local and a cloud save when a PLAYER_CONFLICTING_SAVES message
 * arrives. Initialize subscribes while the object is still hidden. The handler pulls a few fields
 * out of the raw cloud text with regular expressions, fills both panels and shows the window.
 * Choosing a panel locks both buttons behind a confirm dialog, and Yes either swaps in a player
 * built from the cloud text or keeps the local one.
 */
using TMPro;
using UnityEngine;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using System.IO;
using System;
using IXVELIX.Messages;

public class GUIChooseSave : MonoBehaviour, GUIInitialize
{
    [SerializeField]
    TextMeshProUGUI localText;
    [SerializeField]
    Button localButton;
    [SerializeField]
    TextMeshProUGUI cloudText;
    [SerializeField]
    Button cloudButton;
    [SerializeField]
    GameObject ConfirmDialog;
    [SerializeField]
    TextMeshProUGUI ConfirmText;
    [SerializeField]
    GameObject Window;

    /// <summary>
    /// Set by the last panel clicked and read by LoadSelectedSave after Yes; false keeps the local
    /// save.
    /// </summary>
    bool cloudSelected = false;
    string cloudSaveString;

    public void OnLocalClicked()
    {
        ConfirmDialog.SetActive(true);
        localButton.interactable = false;
        cloudButton.interactable = false;
        cloudSelected = false;
        ConfirmText.text = "Keep LOCAL SAVE?";
    }

    public void OnCloudClicked()
    {
        ConfirmDialog.SetActive(true);
        localButton.interactable = false;
        cloudButton.interactable = false;
        cloudSelected = true;
        ConfirmText.text = "Keep CLOUD SAVE?";
    }

    public void OnYesClicked()
    {
        Window.SetActive(false);
        LoadSelectedSave();
    }

    public void OnNoClicked()
    {
        ConfirmDialog.SetActive(false);
        localButton.interactable = true;
        cloudButton.interactable = true;
    }

    public void Initialize()
    {
        // The object has to start inactive, because OnConflictingSavesFound shows it only when
        // there is a conflict.
        if (gameObject.activeInHierarchy)
        {
            Debug.LogError("I must be disabled before you start the game!", gameObject);
        }

        MSGer.AddListener<MSGS.PLAYER_CONFLICTING_SAVES>(OnConflictingSavesFound);
    }

    private void OnConflictingSavesFound(MSGS.PLAYER_CONFLICTING_SAVES obj)
    {
        // The cloud text moves into this field, where it stays until LoadSelectedSave clears it.
        cloudSaveString = obj.cloudSave;
        obj.cloudSave = null;
        var localTimestamp = DateTime.Parse(StringValue("SaveTimestapLocal", cloudSaveString));

        // The window opens only when the cloud save's SaveTimestapLocal field differs from the
        // local save's SaveTimestampOnline; if they are equal, nothing is shown.
        if(localTimestamp != obj.local.SaveTimestampOnline)
        {
            var cloudTimestamp = DateTime.Parse(StringValue("SaveTimestampOnline", cloudSaveString));
            var freeCurrency = int.Parse(NumberValue("FreeCurrency", cloudSaveString));
            var premiumCurrency = int.Parse(NumberValue("PremiumCurrency", cloudSaveString));

            localButton.interactable = true;
            cloudButton.interactable = true;

            ConfirmDialog.SetActive(false);

            localText.text = $"<color=FF9900FF>Local</color>\nTimestamp: {obj.local.SaveTimestapLocal}\n{TmproIDRef.InlineString(TmproID.Coin)}{obj.local.FreeCurrency}\n{TmproIDRef.InlineString(TmproID.Gem)}{obj.local.PremiumCurrency}";
            cloudText.text = $"<color=FF9900FF>Cloud</color>\nTimestamp: {localTimestamp}\n{TmproIDRef.InlineString(TmproID.Coin)}{freeCurrency}\n{TmproIDRef.InlineString(TmproID.Gem)}{premiumCurrency}";

            gameObject.SetActive(true);
            Window.SetActive(true);
            obj.local = null;
        }
    }

    private void LoadSelectedSave()
    {
        if(cloudSelected)
        {
            // A null result replaces nothing, so the local player stays.
            var plr = EntityFactory.Player.TryLoadFromString(cloudSaveString);
            if(plr != null)
            {
                Debug.Log("Replacing local with cloud");
                // First throws if no entity has PlayerDataComponent. Only that first entity is
                // destroyed before the new one is created.
                var oldPLR = Entity.FindEntities(e => e.HasComponent<PlayerDataComponent>()).First();
                oldPLR.Destroy();
                EntityFactory.Player.Create(plr);
                MSGer.Post<MSGS.GUI_OPEN>(msg => msg.windowTypeToOpen = WindowType.None);
                MSGer.Post<MSGS.GAME_RESTART_GAME>(msg => { });
            }    
        }
        cloudSaveString = null;
        gameObject.SetActive(false);
    }

    private string StringValue(string input, string dataString)
    {
        // The value must be at least three characters and the match stops at the next quote.
        // Splitting "Name":"abc" on quotes gives Name, :, abc, so index 2 is the value.
        var res = Regex.Match(dataString, "\"" + input + "\":\".+?.{2,}?\"").Value;
        string[] arr = res.Split(new Char []{'"'}, StringSplitOptions.RemoveEmptyEntries);
        return arr[2];
    }
    private string NumberValue(string input, string dataString)
    {
        // Splitting "FreeCurrency":250 on the colon gives the quoted key and 250, so index 1 is
        // the number text.
        var res = Regex.Match(dataString, "\"" + input + "\":\\d+(.\\d+)?").Value;
        string[] arr = res.Split(new Char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        return arr[1];
    }
}
