/*
 * Fills one quest row from a QuestMetaComponent: reward thumbnail, icon, description and a
 * progress bar moved by anchored position. With updateProgressBar false, the bar sits fully hidden
 * and the shown count is 0. For example, Progress 0.25 puts the bar at x = -660 + 165 = -495, and
 * Progress 1 puts it at x = 0.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using IXVELIX.Messages;

public class GUI_QUEST_ITEM : MonoBehaviour
{
    public Image icon;
    public Image progress;
    public TextMeshProUGUI progressText;

    public TextMeshProUGUI description;

    public GameObject statusBar;

    public Image reward;

    /// <summary>
    /// Reads through metaQuestData, so it is only usable after SetQuest has assigned that field.
    /// </summary>
    public QuestComponent Quest { get { return metaQuestData.questComponent; } }

    public QuestMetaComponent metaQuestData;

    public void SetQuest(QuestMetaComponent questMetaComponent, bool updateProgressBar = true)
    {
        metaQuestData = questMetaComponent;
        QuestComponent quest = metaQuestData.questComponent;
        EntityFactory.RewardVisuals visuals = EntityFactory.Reward.GetVisuals(metaQuestData.questComponent.GetReward());
        reward.sprite = visuals.Mini;
        icon.sprite = quest.Icon;
        description.text = quest.GetDescription();

        float shownValue = 0;
        if (!updateProgressBar)
        {
            this.progress.rectTransform.anchoredPosition = new Vector2(-660, 0);
        }
        else
        {
            shownValue = quest.CurrentValue;
            this.progress.rectTransform.anchoredPosition = new Vector2(-660 + quest.Progress * 660, 0);
        }
        // The current value is printed without quest.Format while the target uses it, so a
        // formatted target can differ in style from the current count.
        progressText.text = shownValue.ToString() + " /  " + quest.ToValue.ToString(quest.Format);
    }
}
