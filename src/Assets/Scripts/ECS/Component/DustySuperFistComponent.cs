/*
 * Tracks a timed effect: Enabled is true only while TimeLeft is above zero, so zero or a negative
 * value means off. EffectTime defaults to 10, and Icon looks up its sprite on each access.
 */
using UnityEngine;
using System.Collections.Generic;

public class DustySuperFistComponent : IComponent
{
    public CollisionHook collisionHook;
    public float TimeLeft;
    public float EffectTime = 10;
    public List<Entity> entitiesToFist = new List<Entity>();
    public float PowReward = 5;
    public static Sprite Icon { get { return ReferenceGetter.GetSpriteFromAtlas("Atlas/GUIAtlas", "Hand2"); } }

    public bool Enabled
    {
        get
        {
            return TimeLeft > 0;
        }
    }
}
