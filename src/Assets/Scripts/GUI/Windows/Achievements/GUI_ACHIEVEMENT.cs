/*
 * Fills one achievement row with its title, progress, description, bonus percentage and colored
 * rank from an RRCOMAchievement. Assigning null keeps the texts that are already shown.
 */
using IXVELIX.Extension;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GUI_ACHIEVEMENT : MonoBehaviour
{
	[SerializeField][Header("References")] private Image bg;
	[SerializeField] private TextMeshProUGUI titleText;
	[SerializeField] private ProgressBar progressBar;
	[SerializeField] private TextMeshProUGUI rank;
	[SerializeField] private TextMeshProUGUI bonusText;
	[SerializeField] private TextMeshProUGUI description;

	RRCOMAchievement achievement;

	public event Action OnSizeChanged;

	// Colors
	private string colorStageDefault = "FFFFFF96";
	private string colorStage = "00FF00FF";
	private int maxStage = 5;

	public RRCOMAchievement Achievement
	{
		set
		{
			achievement = value;
			if (achievement != null)
			{
				titleText.text = achievement.title;

				// Once the stage reaches the number of goals, there is no next goal, so only the
				// raw progress is shown.
				if(achievement.stage >= achievement.stageGoals.Length)
					progressBar.Text = achievement.Progress.ToString();
				else
					progressBar.Text = achievement.Progress.ToString() + " / " + achievement.stageGoals[achievement.stage];

				progressBar.Progress = achievement.ProgressPercent;
				description.text = achievement.description;
				// The bonus is the stage times the bonus constant as a percentage, rounded to a
				// whole number.
				bonusText.text = "+" + (achievement.stage * RRCOMAchievement.ACHIEVEMENT_MULTIPLIER_BONUS * 100).ToString("0") + "%";
				// Three rich-text spans: the labels use the default color and the stage number
				// uses the highlight color.
				rank.text = ExclusiveStringColor(colorStageDefault, "Rank: ") + ExclusiveStringColor(colorStage, achievement.stage.ToString()) + ExclusiveStringColor(colorStageDefault, (" / " + maxStage));
			}
			
		}
		get => achievement;
	}

	private string ExclusiveStringColor(string color, string inpString)
    {
		return ("<color=#" + color + ">" + inpString + "</color>");
	}

	private void OnEnable()
	{
		Canvas.ForceUpdateCanvases();

		// Reassigns the stored achievement so the row is redrawn each time it is shown.
		Achievement = achievement;
	}
}
