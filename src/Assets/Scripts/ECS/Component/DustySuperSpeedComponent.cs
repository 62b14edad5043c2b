/*
 * Tracks a timed effect that is enabled only while TimeLeft is above zero. EffectTime defaults to
 * 5 and SpeedMax to 100, and Icon looks up its sprite on each access.
 */
using UnityEngine;

public class DustySuperSpeedComponent : IComponent
{
    public bool GrabRangeApplied;
    public float TimeLeft;
    public float SpeedMax = 100;
    public float EffectTime = 5;
    public static Sprite Icon { get { return ReferenceGetter.GetSpriteFromAtlas("Atlas/GUIAtlas", "DustyAccelerate"); } }

    public bool Enabled
    {
        get
        {
            return TimeLeft > 0;
        }
    }
}
