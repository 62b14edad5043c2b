/*
 * Shows a user's portrait, score and rank, and redraws whenever that user reports an update.
 */
using MSGS;
using IXVELIX;
using IXVELIX.Extension;
using IXVELIX.History;
using IXVELIX.Messages;
using IXVELIX.ObjectPooling;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GUI_PLAYER_RANK_REF : MonoBehaviour
{
	public TextMeshProUGUI PlayerScore;
	public TextMeshProUGUI PlayerRank;
	public Image PlayerPortrait;

	User user;

	public User User 
	{ 
		set 
		{
			// Unsubscribes from the previous user so its updates no longer change this row.
			if (user != null)
				user.OnUserUpdated -= OnPlayerUpdated;
			user = value; 

			if(user != null)
            {
				user.OnUserUpdated += OnPlayerUpdated;
				// Invoked right away so the row shows the new user without waiting for the next
				// update.
				user.OnUserUpdated.Invoke();
			}
		} 
		get => user;
	}

	void OnPlayerUpdated()
    {
		PlayerPortrait.sprite = user.Portrait;
		SetScore(user.Score);
	}

	public void SetScore(float score)
	{
		PlayerScore.text = user.Score.ToString("0").Monospace();
	}

	public int Rank
    {
		set
		{
			// The rank is shown as "#" followed by the monospaced number.
			PlayerRank.text = "#" + value.ToString().Monospace();
		}
	}
}
