/*
 * Builds a fixed catalogue of item effects once, each pairing an id and an ItemEffectTier with an
 * icon and either a passive effect or an event trigger followed by a triggered effect, and then
 * switches those effects on and off by id. The strength of every effect comes from a lambda of the
 * effect power ep, mostly through Mathf.Lerp between a weak value and a strong value. Init is
 * guarded by isInitialised. It builds all the definitions, checks that itemEffects holds ids
 * numbered from ID1 upward without gaps, and only then sets the flag. SetEffectState, and its
 * EnableEffect and DisableEffect shorthands, look an effect up in itemEffects by the
 * ItemEffectInfo's ID and add or remove a stack on it, so they depend on the dictionary already
 * being filled.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The class is static, so there is a single shared catalogue. Every caller of SetEffectState works
/// against the same itemEffects dictionary and the same isInitialised flag for the life of the
/// process.
/// </summary>
[InitializeClass(-4)]
public static class ItemEffectSystem
{
    /// <summary>
    /// Upper bound of the effect power ep that the lambdas below receive. Mathf.Lerp clamps its t
    /// to the range 0 to 1, so at ep = 1 a Lerp(a, b, ep) returns b. For example, ID47's Lerp(10,
    /// 20, ep) gives 20.
    /// </summary>
    public const float EFFECT_POWER_MAX = 1;
    /// <summary>
    /// Lower bound of ep. At ep = 0 a Lerp(a, b, ep) returns a, so ID47 gives 10. Because Lerp
    /// clamps to this same range, a power below 0 or above 1 changes nothing in a Lerp-based
    /// lambda. It only matters in the lambdas that use ep directly, such as ID2 and ID3.
    /// </summary>
    public const float EFFECT_POWER_MIN = 0;

    /// <summary>
    /// Catalogue keyed by the id string, such as "ID47". The default string comparer is ordinal and
    /// case-sensitive, so "id47" would not match. SetEffectState reads from this dictionary. The
    /// check at the end of Init expects its keys to run ID1, ID2 and so on up to its Count with
    /// none missing.
    /// </summary>
    public static Dictionary<string, ItemEffect> itemEffects = new Dictionary<string, ItemEffect>();
    /// <summary>
    /// Groups effects by ItemEffectTier, which is Bit8, Bit16 or Bit32 in the definitions below,
    /// with one list per tier. It starts empty when the class is first touched.
    /// </summary>
    public static Dictionary<ItemEffectTier, List<ItemEffect>> itemEffectsTiered = new Dictionary<ItemEffectTier, List<ItemEffect>>();
    /// <summary>
    /// Set to true only as the last step of Init, after the id check, so any later call to Init or
    /// AttemptToInitialise skips the whole definition block. The field is public and writable.
    /// Setting it back to false makes the next Init call run every definition and the check again.
    /// </summary>
    public static bool isInitialised = false;

    /// <summary>
    /// Dummy Function so it can be accessed elsewhere so static constructors can do their job
    /// </summary>
	public static void AttemptToInitialise()
    {
        // Touching any static member first runs the static field initializers, so both
        // dictionaries exist before Init starts. Init's own guard turns the second and later calls
        // into no-ops.
        Init();
    }

    /// <summary>
    /// Init is private. Within this class, its only direct caller is AttemptToInitialise.
    /// </summary>
    [InitializeMethod]
    static void Init()
    {
        // The guard keeps the definitions from being built twice. Because the flag is set only
        // after the whole block, an exception thrown partway through, for example from a
        // constructor or a builder call, leaves it false, and a later call starts again from the
        // first definition.
        if (!isInitialised)
        {
            #region EffectDefinitions
            #region ID1
            // Each definition chains builder calls on a new ItemEffect. SetIcon takes a sprite
            // fetched by name through ReferenceGetter, followed by either AddPassiveEffect, or
            // AddEventTrigger<T> and then AddTriggeredEffect. The id string given here is the key
            // SetEffectState matches against ItemEffectInfo.ID. ID1's lambda ignores ep, so its
            // amount is the same at every power.
            ItemEffect ie_id1 = new ItemEffect("ID1", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("ShieldGUI"))
                .AddPassiveEffect(new ItemEffects.EEGainMaxShield((ep) => 1)); //+1 shield
            #endregion
            #region ID2
            // There is no Lerp here, so ep is not clamped, and Mathf.RoundToInt sends exact halves
            // to the even integer. ep = 0 gives 0.75, which rounds to 1. ep = 0.5 gives 1.25,
            // which rounds to 1. ep = 0.75 gives 1.5, which rounds to 2. ep = 1 gives 1.75, which
            // rounds to 2. So the second point is granted from ep 0.75 upward.
            ItemEffect ie_id2 = new ItemEffect("ID2", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("ShieldGUI"))
                .AddPassiveEffect(new ItemEffects.EEGainMaxShield((ep) => Mathf.RoundToInt(ep + 0.75f))); //+1 - 2 shield
            #endregion
            #region ID3
            // Same shape one step higher. ep = 0 gives 1.75, which rounds to 2. ep = 0.75 gives
            // 2.5, which rounds to 2 because the half goes to even. ep = 0.8 gives 2.55, which
            // rounds to 3, and ep = 1 gives 2.75, also 3. So the third point needs ep strictly
            // above 0.75, whereas ID2 reaches its second point at 0.75 itself.
            ItemEffect ie_id3 = new ItemEffect("ID3", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("ShieldGUI"))
                .AddPassiveEffect(new ItemEffects.EEGainMaxShield((ep) => Mathf.RoundToInt(ep + 1.75f))); //+2 - 3 shield
            #endregion
            #region ID41
            //Improved shield gain
            ItemEffect ie_id41 = new ItemEffect("ID41", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("ShieldGUI"))
                .AddEventTrigger<EventTriggers.ETLongJump>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(6, 4, ep)))) //Every 6-4th long jump
                .AddTriggeredEffect(new ItemEffects.EEGainShield((ep) => 1)); //+1 shield
            #endregion
            #region ID5
            // Lerp(3, 2, ep) runs downward, so more power means fewer long jumps per trigger. ep =
            // 0 gives 3. ep = 0.4 gives 2.6, which rounds to 3. ep = 0.5 gives 2.5, which rounds
            // to the even 2. So the count drops to 2 at ep 0.5 exactly, not above it.
            ItemEffect ie_id5 = new ItemEffect("ID5", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("ShieldGUI"))
                .AddEventTrigger<EventTriggers.ETLongJump>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(3, 2, ep)))) //Every 3-2nd long jump
                .AddTriggeredEffect(new ItemEffects.EEGainShield((ep) => 1)); //+1 shield
            #endregion
            #region ID6 
            //Improved shield gain v2
            ItemEffect ie_id6 = new ItemEffect("ID6", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("ShieldGUI"))
                .AddEventTrigger<EventTriggers.ETNearMiss>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(15, 10, ep)))) //Every 15-10th near miss
                .AddTriggeredEffect(new ItemEffects.EEGainShield((ep) => 1)); //+1 shield
            #endregion
            #region ID42
            // The near-miss shield tiers chain end to end: ID6 runs 15 to 10, this one 10 to 7,
            // and ID43 7 to 4, so each tier's slowest count equals the fastest count of the tier
            // below. Here ep = 1/3 gives 9. ep = 0.5 gives 8.5, which rounds to 8 because 8 is
            // even.
            ItemEffect ie_id42 = new ItemEffect("ID42", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("ShieldGUI"))
                .AddEventTrigger<EventTriggers.ETNearMiss>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(10, 7, ep)))) //Every 10-7th near miss
                .AddTriggeredEffect(new ItemEffects.EEGainShield((ep) => 1)); //+1 shield
            #endregion
            #region ID43
            // Lerp(7, 4, ep) gives 7 at ep = 0 and 6 at ep = 1/3. ep = 0.5 gives 5.5, which rounds
            // to the even 6, so the count is still 6 at half power. ep = 1 reaches 4.
            ItemEffect ie_id43 = new ItemEffect("ID43", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("ShieldGUI"))
                .AddEventTrigger<EventTriggers.ETNearMiss>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(7, 4, ep)))) //Every 7-4th near miss
                .AddTriggeredEffect(new ItemEffects.EEGainShield((ep) => 1)); //+1 shield
            #endregion
            #region ID45
            // Lerp(8, 5, ep) gives 6.5 at ep = 0.5, which rounds to the even 6. ep = 0.9 gives
            // 5.3, which rounds to 5. This Bit8 range ends at 5, exactly where ID7's Bit16 range
            // begins.
            ItemEffect ie_id45 = new ItemEffect("ID45", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("ShieldGUI"))
                .AddEventTrigger<EventTriggers.ETSecretFound>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(8, 5, ep)))) //on every 8-5th secret found
                .AddTriggeredEffect(new ItemEffects.EEGainShield((ep) => 1)); //+1 shield
            #endregion
            #region ID7
            // Lerp(5, 3, ep) gives 4.5 at ep = 0.25, which rounds to 4. It gives 3.5 at ep = 0.75,
            // which also rounds to 4, since both halves go to the even neighbour. So the count is
            // 4 over the whole span from 0.25 to 0.75 inclusive, with 5 below it and 3 above it.
            ItemEffect ie_id7 = new ItemEffect("ID7", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("ShieldGUI"))
                .AddEventTrigger<EventTriggers.ETSecretFound>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(5, 3, ep)))) //on every 5-3rd secret found
                .AddTriggeredEffect(new ItemEffects.EEGainShield((ep) => 1)); //+1 shield
            #endregion
            #region ID46
            // Unlike ID45 and ID7 in the same secret-found group, this trigger is added with no
            // ETCTriggerOnNth condition. Its effect lambda also ignores ep, so neither the trigger
            // nor the shield amount is given any value that depends on power.
            ItemEffect ie_id46 = new ItemEffect("ID46", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("ShieldGUI"))
                .AddEventTrigger<EventTriggers.ETSecretFound>()
                .AddTriggeredEffect(new ItemEffects.EEGainShield((ep) => 1)); //+1 shield
            #endregion
            #region ID4
            //Improved shield gain v3
            ItemEffect ie_id4 = new ItemEffect("ID4", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("ShieldGUI"))
                .AddEventTrigger<EventTriggers.ETPow>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(15, 12, ep)))) //Every 15-12th pow pickup
                .AddTriggeredEffect(new ItemEffects.EEGainShield((ep) => 1)); //+1 shield
            #endregion
            #region ID39
            // Continues ID4's range, which ends at 12. Lerp(12, 10, ep) gives 11.5 at ep = 0.25,
            // which rounds to 12. It gives 11 at ep = 0.5. It gives 10.5 at ep = 0.75, which
            // rounds to 10. Both halves round to the even neighbour.
            ItemEffect ie_id39 = new ItemEffect("ID39", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("ShieldGUI"))
                .AddEventTrigger<EventTriggers.ETPow>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(12, 10, ep)))) //Every 12-10th pow pickup
                .AddTriggeredEffect(new ItemEffects.EEGainShield((ep) => 1)); //+1 shield
            #endregion
            #region ID40
            // Lerp(10, 8, ep) starts at ID39's end value of 10. ep = 0.25 gives 9.5, which rounds
            // to 10. ep = 0.5 gives 9. ep = 0.75 gives 8.5, which rounds to 8.
            ItemEffect ie_id40 = new ItemEffect("ID40", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("ShieldGUI"))
                .AddEventTrigger<EventTriggers.ETPow>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(10, 8, ep)))) //Every 10-8th pow pickup
                .AddTriggeredEffect(new ItemEffects.EEGainShield((ep) => 1)); //+1 shield
            #endregion
            #region ID8
            //Coin gain instead of shield gain
            ItemEffect ie_id8 = new ItemEffect("ID8", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETJump>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(2, 5, ep)));
            #endregion
            #region ID10
            //Coin gain instead of shield gain
            ItemEffect ie_id10 = new ItemEffect("ID10", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETJump>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(5, 10, ep)));
            #endregion
            #region ID47
            //Coin gain instead of shield gain
            ItemEffect ie_id47 = new ItemEffect("ID47", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETJump>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(10, 20, ep)));
            #endregion
            #region ID48
            //Coin gain instead of shield gain
            ItemEffect ie_id48 = new ItemEffect("ID48", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETLongJump>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(10, 20, ep)));
            #endregion
            #region ID9
            //Coin gain instead of shield gain
            ItemEffect ie_id9 = new ItemEffect("ID9", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETLongJump>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(20, 30, ep)));
            #endregion
            #region ID49
            //Coin gain instead of shield gain
            ItemEffect ie_id49 = new ItemEffect("ID49", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETLongJump>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(30, 50, ep)));
            #endregion
            #region ID11
            //Coin gain instead of shield gain
            ItemEffect ie_id11 = new ItemEffect("ID11", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETNearMiss>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(10, 15, ep)));
            #endregion
            #region ID50
            //Coin gain instead of shield gain
            ItemEffect ie_id50 = new ItemEffect("ID50", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETNearMiss>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(15, 25, ep)));
            #endregion
            #region ID51
            //Coin gain instead of shield gain
            ItemEffect ie_id51 = new ItemEffect("ID51", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETNearMiss>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(25, 50, ep)));
            #endregion
            #region ID12
            //Coin gain instead of shield gain
            ItemEffect ie_id12 = new ItemEffect("ID12", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETSecretFound>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(25, 50, ep)));
            #endregion
            #region ID52
            //Coin gain instead of shield gain
            ItemEffect ie_id52 = new ItemEffect("ID52", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETSecretFound>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(50, 100, ep)));
            #endregion
            #region ID53
            //Coin gain instead of shield gain
            ItemEffect ie_id53 = new ItemEffect("ID53", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETSecretFound>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(100, 175, ep)));
            #endregion
            #region ID54
            //Coin gain instead of shield gain
            ItemEffect ie_id54 = new ItemEffect("ID54", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETLastShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(10, 20, ep)));
            #endregion
            #region ID13
            //Coin gain instead of shield gain
            ItemEffect ie_id13 = new ItemEffect("ID13", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETLastShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(20, 40, ep)));
            #endregion
            #region ID55
            //Coin gain instead of shield gain
            ItemEffect ie_id55 = new ItemEffect("ID55", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETLastShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(40, 80, ep)));
            #endregion
            #region ID78
            //Coin gain on shield break
            ItemEffect ie_id78 = new ItemEffect("ID78", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(1, 5, ep)));
            #endregion
            #region ID79
            // Continues ID78's range, running from 5 coins at ep = 0 up to 10 at ep = 1. The
            // lambda returns a float with no rounding, so ep = 0.3 yields 6.5. Any rounding of the
            // coin count is left to EEGainCoin.
            ItemEffect ie_id79 = new ItemEffect("ID79", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(5, 10, ep)));
            #endregion
            #region ID80
            // Bit32 tier of the shield-break coin group, using Lerp(10, 20, ep), so ep = 0.25
            // gives 12.5. ID78, ID79 and ID80 meet end to end at 5 and 10. As a result, a higher
            // tier never pays less than a lower tier, whatever the power of each.
            ItemEffect ie_id80 = new ItemEffect("ID80", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(10, 20, ep)));
            #endregion
            #region ID81
            // Pow pickups reuse the shield-break coin ranges: 1 to 5, 5 to 10 and 10 to 20 across
            // ID81 to ID83. No ETCTriggerOnNth condition is attached here, unlike the
            // pow-triggered shield effects ID4, ID39 and ID40, which pass a count through
            // ETCTriggerOnNth.
            ItemEffect ie_id81 = new ItemEffect("ID81", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETPow>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(1, 5, ep)));
            #endregion
            #region ID82
            // Lerp(5, 10, ep) gives 8 at ep = 0.6 and 7.5 at ep = 0.5. It starts where ID81's
            // range ends.
            ItemEffect ie_id82 = new ItemEffect("ID82", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETPow>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(5, 10, ep)));
            #endregion
            #region ID83
            // Lerp(10, 20, ep) gives 17.5 at ep = 0.75. This range is twice as wide as ID82's.
            ItemEffect ie_id83 = new ItemEffect("ID83", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium"))
                .AddEventTrigger<EventTriggers.ETPow>()
                .AddTriggeredEffect(new ItemEffects.EEGainCoin((ep) => Mathf.Lerp(10, 20, ep)));
            #endregion
            #region ID14
            //Increase coin value
            ItemEffect ie_id14 = new ItemEffect("ID14", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddPassiveEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(0.5f, 1, ep)));
            #endregion
            #region ID15
            // ID14 to ID16 pass EEIncreaseCoinValue to AddPassiveEffect, while ID18 onward pass
            // the same type to AddTriggeredEffect after an event trigger, so one effect class
            // serves both roles. The passive ranges chain as 0.5 to 1, 1 to 2 and 2 to 3 across
            // the three tiers. Here ep = 0.5 gives 1.5.
            ItemEffect ie_id15 = new ItemEffect("ID15", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddPassiveEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(1, 2, ep)));
            #endregion
            #region ID16
            // Lerp(2, 3, ep) gives 2.2 at ep = 0.2. The value is passed unrounded.
            ItemEffect ie_id16 = new ItemEffect("ID16", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddPassiveEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(2, 3, ep)));
            #endregion
            #region ID18
            //Increase coin value per shield pickup
            ItemEffect ie_id18 = new ItemEffect("ID18", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddEventTrigger<EventTriggers.ETShieldPickup>()
                .AddTriggeredEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(0.01f, 0.05f, ep)));
            #endregion
            #region ID17
            // Lerp(0.05, 0.1, ep) gives 0.075 at ep = 0.5. ID18 ends at 0.05, where this range
            // begins, and ID56 begins at 0.1, where it ends.
            ItemEffect ie_id17 = new ItemEffect("ID17", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddEventTrigger<EventTriggers.ETShieldPickup>()
                .AddTriggeredEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(0.05f, 0.1f, ep)));
            #endregion
            #region ID56
            // Lerp(0.1, 0.15, ep) gives 0.125 at ep = 0.5. The ids in this file are not defined in
            // numeric order (ID18 comes before ID17). This does not affect the check after the
            // definitions, which tests only whether each key is present.
            ItemEffect ie_id56 = new ItemEffect("ID56", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddEventTrigger<EventTriggers.ETShieldPickup>()
                .AddTriggeredEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(0.1f, 0.15f, ep)));
            #endregion
            #region ID19
            //Increase coin value per long jump
            ItemEffect ie_id19 = new ItemEffect("ID19", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddEventTrigger<EventTriggers.ETLongJump>()
                .AddTriggeredEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(0.02f, 0.04f, ep)));
            #endregion
            #region ID57
            // The long-jump coin-value ranges double from tier to tier: 0.02 to 0.04, 0.04 to
            // 0.08, and 0.08 to 0.16. Here ep = 0.25 gives 0.05.
            ItemEffect ie_id57 = new ItemEffect("ID57", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddEventTrigger<EventTriggers.ETLongJump>()
                .AddTriggeredEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(0.04f, 0.08f, ep)));
            #endregion
            #region ID58
            // Lerp(0.08, 0.16, ep) gives 0.12 at ep = 0.5. Both endpoints are twice ID57's.
            ItemEffect ie_id58 = new ItemEffect("ID58", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddEventTrigger<EventTriggers.ETLongJump>()
                .AddTriggeredEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(0.08f, 0.16f, ep)));
            #endregion
            #region ID20
            //Increase coin value per near miss
            ItemEffect ie_id20 = new ItemEffect("ID20", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddEventTrigger<EventTriggers.ETNearMiss>()
                .AddTriggeredEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(0.03f, 0.06f, ep)));
            #endregion
            #region ID59
            // Lerp(0.06, 0.12, ep) gives 0.09 at ep = 0.5. It starts at ID20's top of 0.06.
            ItemEffect ie_id59 = new ItemEffect("ID59", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddEventTrigger<EventTriggers.ETNearMiss>()
                .AddTriggeredEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(0.06f, 0.12f, ep)));
            #endregion
            #region ID60
            // Lerp(0.12, 0.21, ep) gives 0.165 at ep = 0.5. This top tier widens by 0.09, where
            // the two tiers below widen by 0.03 and 0.06.
            ItemEffect ie_id60 = new ItemEffect("ID60", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddEventTrigger<EventTriggers.ETNearMiss>()
                .AddTriggeredEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(0.12f, 0.21f, ep)));
            #endregion
            #region ID21
            //Increase coin value per secret found
            ItemEffect ie_id21 = new ItemEffect("ID21", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddEventTrigger<EventTriggers.ETSecretFound>()
                .AddTriggeredEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(0.15f, 0.2f, ep)));
            #endregion
            #region ID61
            // Lerp(0.2, 0.3, ep) gives 0.25 at ep = 0.5. It continues from ID21's top of 0.2.
            ItemEffect ie_id61 = new ItemEffect("ID61", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddEventTrigger<EventTriggers.ETSecretFound>()
                .AddTriggeredEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(0.2f, 0.3f, ep)));
            #endregion
            #region ID62
            // Lerp(0.3, 0.5, ep) gives 0.35 at ep = 0.25 and 0.4 at ep = 0.5.
            ItemEffect ie_id62 = new ItemEffect("ID62", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddEventTrigger<EventTriggers.ETSecretFound>()
                .AddTriggeredEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(0.3f, 0.5f, ep)));
            #endregion
            #region ID84
            //Increase coin value per pow
            ItemEffect ie_id84 = new ItemEffect("ID84", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddEventTrigger<EventTriggers.ETPow>()
                .AddTriggeredEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(0.01f, 0.03f, ep)));
            #endregion
            #region ID85
            // Lerp(0.03, 0.06, ep) gives 0.045 at ep = 0.5. It starts at ID84's top of 0.03.
            ItemEffect ie_id85 = new ItemEffect("ID85", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddEventTrigger<EventTriggers.ETPow>()
                .AddTriggeredEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(0.03f, 0.06f, ep)));
            #endregion
            #region ID86
            // Lerp(0.06, 0.1, ep) gives 0.08 at ep = 0.5. Like the other pow coin-value effects,
            // it fires on each pow event with no ETCTriggerOnNth condition.
            ItemEffect ie_id86 = new ItemEffect("ID86", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("freemium_1"))
                .AddEventTrigger<EventTriggers.ETPow>()
                .AddTriggeredEffect(new ItemEffects.EEIncreaseCoinValue((ep) => Mathf.Lerp(0.06f, 0.1f, ep)));
            #endregion
            #region ID22
            //Score gain instead of shield gain
            ItemEffect ie_id22 = new ItemEffect("ID22", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETLongJump>()
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(50, 300, ep)));
            #endregion
            #region ID63
            //Score gain instead of shield gain
            ItemEffect ie_id63 = new ItemEffect("ID63", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETLongJump>()
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(300, 800, ep)));
            #endregion
            #region ID64
            //Score gain instead of shield gain
            ItemEffect ie_id64 = new ItemEffect("ID64", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETLongJump>()
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(800, 1500, ep)));
            #endregion
            #region ID93
            //Score gain instead of shield gain
            ItemEffect ie_id93 = new ItemEffect("ID93", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETJump>()
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(10, 30, ep)));
            #endregion
            #region ID94
            //Score gain instead of shield gain
            ItemEffect ie_id94 = new ItemEffect("ID94", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETJump>()
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(30, 60, ep)));
            #endregion
            #region ID95
            //Score gain instead of shield gain
            ItemEffect ie_id95 = new ItemEffect("ID95", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETJump>()
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(60, 200, ep)));
            #endregion
            #region ID23
            //Score gain instead of shield gain
            ItemEffect ie_id23 = new ItemEffect("ID23", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETLastShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(50, 500, ep)));
            #endregion
            #region ID65
            //Score gain instead of shield gain
            ItemEffect ie_id65 = new ItemEffect("ID65", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETLastShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(500, 1000, ep)));
            #endregion
            #region ID66
            //Score gain instead of shield gain
            ItemEffect ie_id66 = new ItemEffect("ID66", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETLastShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(1000, 2500, ep)));
            #endregion
            #region ID24
            //Score gain instead of shield gain
            ItemEffect ie_id24 = new ItemEffect("ID24", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETCoinPickup>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(500, 300, ep))))
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(50, 500, ep)));
            #endregion
            #region ID67
            //Score gain instead of shield gain
            ItemEffect ie_id67 = new ItemEffect("ID67", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETCoinPickup>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(500, 300, ep))))
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(500, 1000, ep)));
            #endregion
            #region ID68
            //Score gain instead of shield gain
            ItemEffect ie_id68 = new ItemEffect("ID68", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETCoinPickup>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(500, 300, ep))))
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(1000, 2000, ep)));
            #endregion
            #region ID87
            //Score gain instead of shield gain
            ItemEffect ie_id87 = new ItemEffect("ID87", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETPow>()
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(50, 100, ep)));
            #endregion
            #region ID88
            //Score gain instead of shield gain
            ItemEffect ie_id88 = new ItemEffect("ID88", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETPow>()
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(100, 200, ep)));
            #endregion
            #region ID89
            //Score gain instead of shield gain
            ItemEffect ie_id89 = new ItemEffect("ID89", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETPow>()
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(200, 400, ep)));
            #endregion
            #region ID90
            //Score gain instead of shield gain
            ItemEffect ie_id90 = new ItemEffect("ID90", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(25, 75, ep)));
            #endregion
            #region ID91
            //Score gain instead of shield gain
            ItemEffect ie_id91 = new ItemEffect("ID91", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(50, 150, ep)));
            #endregion
            #region ID92
            //Score gain instead of shield gain
            ItemEffect ie_id92 = new ItemEffect("ID92", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainScore((ep) => Mathf.Lerp(150, 650, ep)));
            #endregion
            #region ID25
            //Score multiplier gain
            ItemEffect ie_id25 = new ItemEffect("ID25", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETLongJump>()
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.01f, 0.02f, ep)));
            #endregion
            #region ID69
            //Score multiplier gain
            ItemEffect ie_id69 = new ItemEffect("ID69", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETLongJump>()
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.02f, 0.04f, ep)));
            #endregion
            #region ID70
            //Score multiplier gain
            ItemEffect ie_id70 = new ItemEffect("ID70", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETLongJump>()
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.04f, 0.07f, ep)));
            #endregion
            #region ID26
            //Score multiplier gain
            ItemEffect ie_id26 = new ItemEffect("ID26", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETLastShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.01f, 0.07f, ep)));
            #endregion
            #region ID71
            //Score multiplier gain
            ItemEffect ie_id71 = new ItemEffect("ID71", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETLastShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.07f, 0.15f, ep)));
            #endregion
            #region ID72
            //Score multiplier gain
            ItemEffect ie_id72 = new ItemEffect("ID72", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETLastShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.15f, 0.3f, ep)));
            #endregion
            #region ID110
            //Score multiplier gain
            ItemEffect ie_id110 = new ItemEffect("ID110", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.01f, 0.02f, ep)));
            #endregion
            #region ID111
            //Score multiplier gain
            ItemEffect ie_id111 = new ItemEffect("ID111", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.02f, 0.04f, ep)));
            #endregion
            #region ID112
            //Score multiplier gain
            ItemEffect ie_id112 = new ItemEffect("ID112", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETShieldBreak>()
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.04f, 0.07f, ep)));
            #endregion
            #region ID96
            //Score multiplier gain
            ItemEffect ie_id96 = new ItemEffect("ID96", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETPow>()
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.01f, 0.02f, ep)));
            #endregion
            #region ID97
            //Score multiplier gain
            ItemEffect ie_id97 = new ItemEffect("ID97", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETPow>()
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.02f, 0.04f, ep)));
            #endregion
            #region ID98
            //Score multiplier gain
            ItemEffect ie_id98 = new ItemEffect("ID98", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETPow>()
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.04f, 0.07f, ep)));
            #endregion
            #region ID99
            //Score multiplier gain
            ItemEffect ie_id99 = new ItemEffect("ID99", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETNearMiss>()
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.01f, 0.02f, ep)));
            #endregion
            #region ID100
            //Score multiplier gain
            ItemEffect ie_id100 = new ItemEffect("ID100", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETNearMiss>()
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.02f, 0.03f, ep)));
            #endregion
            #region ID101
            //Score multiplier gain
            ItemEffect ie_id101 = new ItemEffect("ID101", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETNearMiss>()
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.03f, 0.05f, ep)));
            #endregion
            #region ID73
            //Score multiplier gain
            ItemEffect ie_id73 = new ItemEffect("ID73", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETCoinPickup>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(500, 300, ep))))
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.01f, 0.03f, ep)));
            #endregion
            #region ID74
            //Score multiplier gain
            ItemEffect ie_id74 = new ItemEffect("ID74", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETCoinPickup>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(500, 300, ep))))
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.03f, 0.06f, ep)));
            #endregion
            #region ID27
            //Score multiplier gain
            ItemEffect ie_id27 = new ItemEffect("ID27", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("multiplier"))
                .AddEventTrigger<EventTriggers.ETCoinPickup>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(500, 300, ep))))
                .AddTriggeredEffect(new ItemEffects.EEGainScoreMultiplier((ep) => Mathf.Lerp(0.06f, 0.1f, ep)));
            #endregion
            #region ID28
            //Larger grab range
            ItemEffect ie_id28 = new ItemEffect("ID28", ItemEffectTier.Bit8)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("magnet"))
                .AddPassiveEffect(new ItemEffects.EEGainGrabRange((ep) => Mathf.Lerp(0.5f, 1f, ep)));
            #endregion
            #region ID75
            //Larger grab range
            ItemEffect ie_id75 = new ItemEffect("ID75", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("magnet"))
                .AddPassiveEffect(new ItemEffects.EEGainGrabRange((ep) => Mathf.Lerp(1f, 1.4f, ep)));
            #endregion
            #region ID76
            //Larger grab range
            ItemEffect ie_id76 = new ItemEffect("ID76", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("magnet"))
                .AddPassiveEffect(new ItemEffects.EEGainGrabRange((ep) => Mathf.Lerp(1.4f, 2f, ep)));
            #endregion
            #region ID29
            //Trigger super speed
            ItemEffect ie_id29 = new ItemEffect("ID29", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("DustyAccelerate"))
                .AddEventTrigger<EventTriggers.ETLongJump>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(8, 7, ep))))
                .AddTriggeredEffect(new ItemEffects.EETriggerSuperSpeed((ep) => 1));
            #endregion
            #region ID30
            //Trigger super speed
            ItemEffect ie_id30 = new ItemEffect("ID30", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("DustyAccelerate"))
                .AddEventTrigger<EventTriggers.ETLongJump>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(6, 5, ep))))
                .AddTriggeredEffect(new ItemEffects.EETriggerSuperSpeed((ep) => 1));
            #endregion
            #region ID31
            //Trigger super speed
            ItemEffect ie_id31 = new ItemEffect("ID31", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("DustyAccelerate"))
                .AddEventTrigger<EventTriggers.ETLastShieldBreak>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(4, 3, ep))))
                .AddTriggeredEffect(new ItemEffects.EETriggerSuperSpeed((ep) => 1));
            #endregion
            #region ID32
            //Trigger super speed
            ItemEffect ie_id32 = new ItemEffect("ID32", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("DustyAccelerate"))
                .AddEventTrigger<EventTriggers.ETLastShieldBreak>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(3, 2, ep))))
                .AddTriggeredEffect(new ItemEffects.EETriggerSuperSpeed((ep) => 1));
            #endregion
            #region ID33
            //Trigger super speed
            ItemEffect ie_id33 = new ItemEffect("ID33", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("DustyAccelerate"))
                .AddEventTrigger<EventTriggers.ETNearMiss>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(20, 15, ep))))
                .AddTriggeredEffect(new ItemEffects.EETriggerSuperSpeed((ep) => 1));
            #endregion
            #region ID34
            //Trigger super speed
            ItemEffect ie_id34 = new ItemEffect("ID34", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("DustyAccelerate"))
                .AddEventTrigger<EventTriggers.ETNearMiss>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(15, 10, ep))))
                .AddTriggeredEffect(new ItemEffects.EETriggerSuperSpeed((ep) => 1));
            #endregion
            #region ID35
            //Trigger super speed
            ItemEffect ie_id35 = new ItemEffect("ID35", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("DustyAccelerate"))
                .AddEventTrigger<EventTriggers.ETShieldBreak>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(15, 13, ep))))
                .AddTriggeredEffect(new ItemEffects.EETriggerSuperSpeed((ep) => 1));
            #endregion
            #region ID36
            //Trigger super speed
            ItemEffect ie_id36 = new ItemEffect("ID36", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("DustyAccelerate"))
                .AddEventTrigger<EventTriggers.ETShieldBreak>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(10, 8, ep))))
                .AddTriggeredEffect(new ItemEffects.EETriggerSuperSpeed((ep) => 1));
            #endregion
            #region ID37
            //Larger super speed
            ItemEffect ie_id37 = new ItemEffect("ID37", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("DustyAccelerate"))
                .AddPassiveEffect(new ItemEffects.EEIncreaseSuperSpeedDuration((ep) => Mathf.Lerp(1f, 1.5f, ep)));
            #endregion
            #region ID38
            //Larger super speed
            ItemEffect ie_id38 = new ItemEffect("ID38", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("DustyAccelerate"))
                .AddPassiveEffect(new ItemEffects.EEIncreaseSuperSpeedDuration((ep) => Mathf.Lerp(1.5f, 2, ep)));
            #endregion
            #region ID44
            //Longer super fist
            ItemEffect ie_id44 = new ItemEffect("ID44", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("Hand2"))
                .AddPassiveEffect(new ItemEffects.EEIncreaseSuperFistDuration((ep) => Mathf.Lerp(1, 2, ep)));
            #endregion
            #region ID77
            //Longer super fist
            ItemEffect ie_id77 = new ItemEffect("ID77", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("Hand2"))
                .AddPassiveEffect(new ItemEffects.EEIncreaseSuperFistDuration((ep) => Mathf.Lerp(2, 3, ep)));
            #endregion
            #region ID102
            //Trigger super fist
            ItemEffect ie_id102 = new ItemEffect("ID102", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("Hand2"))
                .AddEventTrigger<EventTriggers.ETLongJump>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(8, 7, ep))))
                .AddTriggeredEffect(new ItemEffects.EETriggerSuperFist((ep) => 1));
            #endregion
            #region ID103
            // The super-fist trigger counts mirror the super-speed ones. ID102 to ID109 use the
            // same ETCTriggerOnNth ranges as ID29 to ID36, event for event. Here Lerp(6, 5, ep)
            // gives 5.5 at ep = 0.5, which rounds to the even 6, so the count falls to 5 only
            // above half power. ID102's Lerp(8, 7, ep) likewise gives 7.5 at ep = 0.5, which
            // rounds to 8.
            ItemEffect ie_id103 = new ItemEffect("ID103", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("Hand2"))
                .AddEventTrigger<EventTriggers.ETLongJump>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(6, 5, ep))))
                .AddTriggeredEffect(new ItemEffects.EETriggerSuperFist((ep) => 1));
            #endregion
            #region ID104
            // Lerp(4, 3, ep) gives 3.5 at ep = 0.5, which rounds to 4, and 3.4 at ep = 0.6, which
            // rounds to 3. The super-fist and super-speed trigger effects are defined only in the
            // Bit16 and Bit32 tiers.
            ItemEffect ie_id104 = new ItemEffect("ID104", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("Hand2"))
                .AddEventTrigger<EventTriggers.ETLastShieldBreak>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(4, 3, ep))))
                .AddTriggeredEffect(new ItemEffects.EETriggerSuperFist((ep) => 1));
            #endregion
            #region ID105
            // Lerp(3, 2, ep) gives 2.5 at ep = 0.5, which rounds to 2. ID104's half point instead
            // rounds up to 4, because the even neighbour there is the higher one.
            ItemEffect ie_id105 = new ItemEffect("ID105", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("Hand2"))
                .AddEventTrigger<EventTriggers.ETLastShieldBreak>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(3, 2, ep))))
                .AddTriggeredEffect(new ItemEffects.EETriggerSuperFist((ep) => 1));
            #endregion
            #region ID106
            // Lerp(20, 15, ep) gives 19.5 at ep = 0.1, which rounds to 20. It gives 18.5 at ep =
            // 0.3, which rounds to 18, and 17.5 at ep = 0.5, which also rounds to 18.
            ItemEffect ie_id106 = new ItemEffect("ID106", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("Hand2"))
                .AddEventTrigger<EventTriggers.ETNearMiss>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(20, 15, ep))))
                .AddTriggeredEffect(new ItemEffects.EETriggerSuperFist((ep) => 1));
            #endregion
            #region ID107
            // Lerp(15, 10, ep) gives 12.5 at ep = 0.5 and 11.5 at ep = 0.7, and both round to 12.
            // So 12 holds across that whole span.
            ItemEffect ie_id107 = new ItemEffect("ID107", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("Hand2"))
                .AddEventTrigger<EventTriggers.ETNearMiss>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(15, 10, ep))))
                .AddTriggeredEffect(new ItemEffects.EETriggerSuperFist((ep) => 1));
            #endregion
            #region ID108
            // Lerp(15, 13, ep) gives 14.5 at ep = 0.25 and 13.5 at ep = 0.75, and both round to
            // 14. So the count is 15 only below 0.25 and 13 only above 0.75.
            ItemEffect ie_id108 = new ItemEffect("ID108", ItemEffectTier.Bit16)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("Hand2"))
                .AddEventTrigger<EventTriggers.ETShieldBreak>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(15, 13, ep))))
                .AddTriggeredEffect(new ItemEffects.EETriggerSuperFist((ep) => 1));
            #endregion
            #region ID109
            // Lerp(10, 8, ep) gives 9.5 at ep = 0.25, which rounds to 10, and 8.5 at ep = 0.75,
            // which rounds to 8. As with all the super-fist triggers, the effect lambda ignores
            // ep, so power changes only how often the trigger fires.
            ItemEffect ie_id109 = new ItemEffect("ID109", ItemEffectTier.Bit32)
                .SetIcon(ReferenceGetter.GetReference<Sprite>("Hand2"))
                .AddEventTrigger<EventTriggers.ETShieldBreak>(new EventTriggers.ETCTriggerOnNth((ep) => Mathf.RoundToInt(Mathf.Lerp(10, 8, ep))))
                .AddTriggeredEffect(new ItemEffects.EETriggerSuperFist((ep) => 1));
            #endregion
            #endregion

            //Check that itemEffects has been filled properly
            for (int i = 0; i < itemEffects.Count; i++)
            {
                // Loops n from 1 to Count and requires the key "ID" + n, so ids must be contiguous
                // from ID1. With 112 entries it tests ID1 to ID112, exactly the ids defined above.
                // If an entry named ID113 took the place of ID57, Count would stay at 112 and ID57
                // would be logged as missing, while ID113 itself is never tested. A key not of
                // this form still counts toward Count.
                if (!itemEffects.ContainsKey("ID" + (i + 1)))
                {
                    // This only logs. Init carries on and still sets isInitialised, so each gap is
                    // reported once and is not checked again. The missing number goes through
                    // StringExtensions.Brackets before being added to the message.
                    Debug.LogError("No item effect id " + StringExtensions.Brackets((i + 1).ToString()));
                }
            }
            // From here on, Init and AttemptToInitialise return at once. The definitions and the
            // check run only again if the flag is set back to false.
            isInitialised = true;
        }
    }

    /// <summary>
    /// Routes an ItemEffectInfo to the entry whose key equals iei.ID. Enabled adds a stack and
    /// disabled removes one. The method neither calls Init nor checks isInitialised, so it sees
    /// whatever itemEffects holds at that moment. A null iei throws NullReferenceException when
    /// iei.ID is read.
    /// </summary>
    public static void SetEffectState(ItemEffectInfo iei, bool enabled)
    {
        // TryGetValue does a single lookup and returns the entry. A null ID throws
        // ArgumentNullException, because Dictionary rejects null keys.
        if (itemEffects.TryGetValue(iei.ID, out ItemEffect ie))
        {
            // Both branches pass the whole iei, not just its ID, so ItemEffect receives the full
            // info for adding or removing the stack. How stacks are counted or matched is decided
            // inside ItemEffect.
            if (enabled) ie.AddStack(iei);
            else ie.RemoveStack(iei);
        }
        else
        {
            // An unknown id is logged, not thrown. The caller gets no return value or exception,
            // and no effect changes. For example, EnableEffect with ID "ID113" ends up here when
            // no such key exists.
            Debug.LogError("Tried to set item effect state for " + StringExtensions.Brackets(iei.ID) + " but item effect does not exist");
        }
    }
    /// <summary>
    /// Shorthand for SetEffectState with enabled set to true, which adds one stack for iei.
    /// </summary>
    public static void EnableEffect(ItemEffectInfo iei) => SetEffectState(iei, true);
    /// <summary>
    /// Shorthand for SetEffectState with enabled set to false, which removes a stack through the
    /// same lookup and logs in the same way when the id is unknown.
    /// </summary>
    public static void DisableEffect(ItemEffectInfo iei) => SetEffectState(iei, false);
}
