/*
 * Shows the coin value as text with two decimals. It updates from COIN_VALUE_UPDATED messages and,
 * when play mode opens, from the player's currency multiplier plus one. Each update replays the
 * animator's first state.
 */
using UnityEngine;
using TMPro;
using IXVELIX.Messages;


public class GUI_COIN_VALUE_TEXT : MonoBehaviour, GUIInitialize
{
    [SerializeField] private Animator animator = default;
    [SerializeField] private TextMeshProUGUI txt = default;

    public void Initialize()
    {
        MSGer.AddListener<MSGS.COIN_VALUE_UPDATED>((msg) => { UpdateMultiplier(msg.newValue); });
        MSGer.AddListener<MSGS.GUI_OPEN>((msg) =>
        {
            if (msg.windowTypeToOpen == WindowType.PlayMode)
                UpdateMultiplier((Singleton<Main>.Instance.plCharacter.GetComponent<CurrencyComponent>().Multiplier + 1f));
        });
    }

    void UpdateMultiplier(float multiplier)
    {
        txt.text = MultiplierFormat(multiplier);
        animator.Play(0);
    }

    public static string MultiplierFormat(float multiplier)
    {
        // A value of 1.5 formats as "1.50".
        return string.Format("{0}", multiplier.ToString("0.00"));
    }
}
