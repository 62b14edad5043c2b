/*
 * Shield charge counter that posts DUSTY_SHIELD_UPDATED whenever its maximum or current charges
 * are set.
 */
using UnityEngine;

public class ShieldComponent : IComponent
{
    private int charges = 0;
    private int max = 0;

    public float ShieldToCoinsRate = 50;

    public int MaxCharges
    {
        get
        {
            return max;
        }
        set
        {
            // Negatives become 0, and setting the maximum refills charges, so Available and
            // PreviousAvailable both report the new full count.
            var corrected = Mathf.Clamp(value, 0, int.MaxValue);
            max = corrected;
            charges = max;

            IXVELIX.Messages.MSGer.Post<MSGS.DUSTY_SHIELD_UPDATED>(x =>
            {
                x.Max = corrected;
                x.Available = Charges;
                x.PreviousAvailable = Charges;
            });
        }
    }

    public int Charges
    {
        get
        {
            return charges;
        }
        set
        {
            var prev = Charges;
            // The range is -1 to MaxCharges: with a maximum of 3, setting 5 stores 3 and setting
            // -4 stores -1.
            charges = Mathf.Clamp(value, -1, MaxCharges);
            IXVELIX.Messages.MSGer.Post<MSGS.DUSTY_SHIELD_UPDATED>(x =>
            {
                x.Max = MaxCharges;
                x.Available = charges;
                x.PreviousAvailable = prev;
            });
        }
    }
}
