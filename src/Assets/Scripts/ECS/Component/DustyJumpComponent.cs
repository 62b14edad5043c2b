/*
 * Holds the jump cost, the reward base and the air-jump counts, both counts starting at one.
 */
using UnityEngine;

public class DustyJumpComponent : IComponent {
    public float Cost;
    public int maxAirJumps = 1;
    public int airJumps = 1;
    public float JumpScoreRewardBase;
}
