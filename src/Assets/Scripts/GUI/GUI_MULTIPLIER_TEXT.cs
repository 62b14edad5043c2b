/*
 * Shows the score multiplier as a whole percentage. It refreshes from SCORE_MULTIPLIER_UPDATED
 * messages and from the player's DustyScoreMultiplierComponent when play mode opens. Each update
 * replays the animator's first state.
 */
using UnityEngine;
using TMPro;
using IXVELIX.Messages;


public class GUI_MULTIPLIER_TEXT : MonoBehaviour, GUIInitialize
{
    [SerializeField] private Animator animator = default;
    [SerializeField] private TextMeshProUGUI txt = default;

    public void Initialize()
    {
        MSGer.AddListener<MSGS.SCORE_MULTIPLIER_UPDATED>((msg) => { UpdateMultiplier(msg.newMultiplier); });
        MSGer.AddListener<MSGS.GUI_OPEN>((msg) =>
        {
            if (msg.windowTypeToOpen == WindowType.PlayMode)
                UpdateMultiplier(Singleton<Main>.Instance.plCharacter.GetComponent<DustyScoreMultiplierComponent>().scoreMultiplier);
        });
    }

    void UpdateMultiplier(float multiplier)
    {
        txt.text = MultiplierFormat(multiplier);
        animator.Play(0);
    }

    public static string MultiplierFormat(float multiplier)
    {
        // Scales by 100 and rounds to no decimals, so 1.25 becomes "125%".
        return string.Format("{0}%", (multiplier * 100f).ToString("0"));
    }
}
