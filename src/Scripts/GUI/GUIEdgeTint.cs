/*
 * Shows a coloured edge overlay on each GUI_EDGE_TINT message and fades it out over the message's
 * duration, then hides itself.
 */
using UnityEngine;
using UnityEngine.UI;
using IXVELIX.Messages;
using IXVELIX.Extensions;

public class GUIEdgeTint : MonoBehaviour, GUIInitialize
{
	[SerializeField]
	Image edgeImg;

	float duration;
	float timeLeft;

	public void Initialize()
    {
		MSGer.AddListener<MSGS.GUI_EDGE_TINT>(OnEdgeTintReceived);
    }

    private void OnEdgeTintReceived(MSGS.GUI_EDGE_TINT msg)
    {
		edgeImg.color = msg.color;
		duration = msg.duration;
		timeLeft = msg.duration;

		gameObject.SetActive(true);
    }

	void Update()
    {
		timeLeft -= Pause.DeltaTimeUnscaled;
		// Alpha starts at half and falls linearly; with a duration of 2, it is 0.25 after 1
		// second.
		edgeImg.color = edgeImg.color.SetAlpha(Mathf.Clamp01(timeLeft / duration) * 0.5f);

		if (timeLeft <= 0f)
			gameObject.SetActive(false);
    }

}
