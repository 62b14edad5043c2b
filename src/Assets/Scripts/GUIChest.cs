/*
 * Shows a reward chest whose top and bottom sprites and lid pivot come from the visuals of its
 * reward tier.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIChest : MonoBehaviour
{
	public Animator	animator;		// Animator on this GameObject.
	public RewardTiers rewardTier;
	public Image chestTop;			// The chest top image component
	public Image chestBottom;		// The chest bottom image component
	public bool appearChest;

	/// <summary>
	/// Re-runs the setter with the serialized tier so sprites, pivot and the AppearChest trigger
	/// refresh on every enable.
	/// </summary>
	public void OnEnable()
	{
		RewardTier = rewardTier;
    }

	public RewardTiers RewardTier
	{
		set
		{
            this.rewardTier = value;
            // Every assignment fires AppearChest, even when the tier is unchanged.
            EntityFactory.RewardVisuals visualinfo = EntityFactory.Reward.GetVisuals(this.rewardTier);
			this.chestTop.sprite = visualinfo.Top;
			this.chestBottom.sprite = visualinfo.Bottom;
            RectTransform rt = this.chestTop.GetComponent<RectTransform>();
			rt.pivot = rt.pivot.Where2(float.NaN, visualinfo.lidDistanceToBottom);
			animator.SetTrigger("AppearChest");
		}
		get
		{
			return rewardTier;
		}
	}
}
