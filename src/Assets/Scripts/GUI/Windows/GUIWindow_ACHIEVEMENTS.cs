/*
 * Rebuilds the pooled achievement rows on each ACHIEVEMENTS_UPDATED message, in message order.
 * When the window is enabled, it shows the combined bonus.
 */
using IXVELIX;
using IXVELIX.Messages;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GUIWindow_ACHIEVEMENTS : GUIWindow
{
	[Header("References")]
	[SerializeField] private Transform AchievementContainer;
	[SerializeField] private TextMeshProUGUI totalBonusText;

	private List<GUI_ACHIEVEMENT> achievements = new List<GUI_ACHIEVEMENT>();

	public override void Initialize()
	{
		base.Initialize();
		MSGer.AddListener<MSGS.ACHIEVEMENTS_UPDATED>(OnAchievementsUpdated);
	}

	private void OnAchievementsUpdated(MSGS.ACHIEVEMENTS_UPDATED msg)
	{
		if (achievements.Count > 0)
		{
			// References are cleared before the pooled rows are released, so released rows no
			// longer point at old achievements.
			achievements.ForEach(x => x.Achievement = null);
			achievements.Clear();
		}

		AchievementContainer.ReleaseAllChildren();
		for (int i = 0; i < msg.achievements.Count; i++)
		{
			GUI_ACHIEVEMENT ui = IXVELIX.ObjectPooling.ObjectPoolHandler.Get<GUI_ACHIEVEMENT>("GUI_ACHIEVEMENT");
			ui.gameObject.SetActive(true);
			ui.transform.SetParent(AchievementContainer, false);
			ui.Achievement = msg.achievements[i];
			achievements.Add(ui);
		}
	}

	void OnEnable()
	{
		// The total is the sum of all stages times the bonus constant, as a whole-number
		// percentage.
		totalBonusText.text = "+"+ (achievements.Sum(x => x.Achievement.stage) * RRCOMAchievement.ACHIEVEMENT_MULTIPLIER_BONUS * 100).ToString("0") + "%";
	}
}
