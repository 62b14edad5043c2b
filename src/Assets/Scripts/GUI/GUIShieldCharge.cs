/*
 * Shows a shield-charge icon in one of four visual states by switching which of three child images
 * is active. Setting Status toggles the images directly and, for the two full states, recolours
 * and reskins the main image. The main image takes its tint from the top or bottom fragment image,
 * not from the two colour fields.
 */
using IXVELIX;
using IXVELIX.Extension;
using UnityEngine;
using UnityEngine.UI;

public class GUIShieldCharge : MonoBehaviour
{
    public enum ShieldStatus
    {
        FragmentAvailable,
        FullAvailable,
        FullUnavailable,
        FragmentUnavailable,
    }

    [SerializeField] private Image topFragment, mainSprite, botFragment;


    /// <summary>
    /// Backing value for Status. It is only written at the end of the setter, after the visuals are
    /// updated.
    /// </summary>
    private ShieldStatus status;

    [SerializeField]
    public Color colorAvailable = new Color(0.37254903f, 0.8117647f, 0.76862746f);
    [SerializeField]
    public Color colorUnavailable = new Color(0.5647059f, 0.19607843f, 0.19607843f);

    /// <summary>
    /// Each assignment re-applies the visuals even when the value is unchanged. This means it also
    /// restores state after the images were changed elsewhere.
    /// </summary>
    public ShieldStatus Status
    {
        get => status;
        set
        {
            switch (value)
            {
                case ShieldStatus.FragmentAvailable:
                    topFragment.gameObject.SetActive(true);
                    mainSprite.gameObject.SetActive(false);
                    botFragment.gameObject.SetActive(false);
                    break;

                case ShieldStatus.FullAvailable:
                    topFragment.gameObject.SetActive(false);
                    mainSprite.gameObject.SetActive(true);
                    botFragment.gameObject.SetActive(false);
                    // The available tint is copied from the top fragment, so recolouring that
                    // image in the editor also changes the full available look.
                    mainSprite.color = topFragment.color;
                    // The sprite is looked up by key on every set, not cached, with false passed
                    // as the second argument.
                    mainSprite.sprite = ReferenceGetter.GetReference<Sprite>("Shield", false);
                    break;

                case ShieldStatus.FullUnavailable:
                    topFragment.gameObject.SetActive(false);
                    mainSprite.gameObject.SetActive(true);
                    botFragment.gameObject.SetActive(false);
                    // The unavailable tint comes from the bottom fragment image, mirroring the
                    // available case.
                    mainSprite.color = botFragment.color;
                    mainSprite.sprite = ReferenceGetter.GetReference<Sprite>("ShieldEmpty", false);

                    break;

                case ShieldStatus.FragmentUnavailable:
                    topFragment.gameObject.SetActive(false);
                    mainSprite.gameObject.SetActive(false);
                    botFragment.gameObject.SetActive(true);
                    break;

                // An out-of-range enum value leaves all images as they were but is still stored.
                default:
                    break;
            }

            status = value;
        }
    }
}
