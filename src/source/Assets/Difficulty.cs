/*
 * Holds difficulty tuning curves and turns elapsed game time into a difficulty ratio. Init copies
 * the referenced config asset, corrects its start and end times, and resets TimeStart whenever a
 * DUSTY_POCKET_EXIT message arrives. Ratio measures game time since that start against the config
 * window and caches the result once per frame.
 */
using UnityEngine;
using IXVELIX.Messages;

[CreateAssetMenu(fileName = "Difficulty", menuName = "Difficulty", order = 0)]
public class DifficultyConfig : ScriptableObject
{
    public float TimeStartDifficulty;
    public float TimeEndDifficulty;

    public AnimationCurve DustyMaxSpeed;
    public AnimationCurve ShieldSpawnRate;
    public AnimationCurve RewardWalletSize;

    public AnimationCurve HolstebroSpeed;
    public AnimationCurve ChaserSpeed;
    public AnimationCurve SwingerSpeed;
    public AnimationCurve PatrollerSpeed;

    public AnimationCurve EnemyWalletSize;
    public AnimationCurve ActionChunksPerForwardChunk;
}
[InitializeClass(-1)]
public static class Difficulty
{
    public static DifficultyConfig config;
    static int frameUpdated;
    static float difficultyRatio;
    public static float TimeStart;

    [InitializeMethod]
    static void Init()
    {
        // Instantiating a copy means the clamping below changes the copy rather than the loaded
        // asset.
        config = GameObject.Instantiate(ReferenceGetter.GetReference<DifficultyConfig>("Difficulty"));
        config.TimeStartDifficulty = Mathf.Max(0, config.TimeStartDifficulty);
        // Keeps the end at least 1 past the start, so the divisor in Ratio is never below 1.
        config.TimeEndDifficulty = Mathf.Max(config.TimeStartDifficulty + 1, config.TimeEndDifficulty);

        MSGer.AddListener<MSGS.DUSTY_POCKET_EXIT>(msg =>
        {
            TimeStart = Pause.GameTime;
        });
    }

    public static float Ratio
    {
        get
        {
            // Recomputed at most once per frame. With start 10, end 70 and 40 passed, the ratio is
            // (40-10)/60 = 0.5. The value is floored at 0 but can exceed 1 after the end time.
            if (Time.frameCount != frameUpdated)
            {
                frameUpdated = Time.frameCount;
                float startedGameTimePassed = Pause.GameTime - TimeStart;
                float difficulty = (startedGameTimePassed - config.TimeStartDifficulty)
                        / (config.TimeEndDifficulty - config.TimeStartDifficulty);
                difficulty = Mathf.Max(0, difficulty);

                difficultyRatio = difficulty;

            }
            return difficultyRatio;
        }
    }
}
