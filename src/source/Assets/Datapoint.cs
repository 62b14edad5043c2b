/*
 * Records analytics events through the DDNA SDK, driven by game messages. Init, tagged to run at
 * class initialization, subscribes to quest, death, pocket-exit and death-reason messages and then
 * starts the SDK. The listeners keep static counters, the run start time and the last death
 * reason. Each death records a runEnded event and then resets the per-run quest count and reason.
 * HolisticDataCapture builds a session summary that RegularDataCapture records.
 */
using UnityEngine;
using DeltaDNA;
using IXVELIX.Messages;

[InitializeClass(-1)]
public static class DeltaDnaSurfatron
{
	/// <summary>
	/// Picks which key Init passes to StartSDK, so changing it only matters before Init runs.
	/// </summary>
	public static bool USE_DEV_KEY = true;
	private static string DEV_KEY = "YOUR_DEV_ENVIRONMENT_KEY";
	private static string LIVE_KEY = "YOUR_LIVE_ENVIRONMENT_KEY";
	private static string COLLECT_URL = "http://collectYOUR_ENV_ID.deltadna.net/collect/api";
	private static string ENGAGE_URL = "http://engageYOUR_ENV_ID.deltadna.net";
    
    /// <summary>
    /// Baseline FreeCurrency captured by GetPlayer when the player component is first looked up;
    /// coinsThisAppSession is measured against it.
    /// </summary>
    private static int freeCurrencyAtStart;
    private static float timeAtStartRun;
    private static PlayerDataComponent player;
    private static int QUESTS_COMPLETED;
    private static int RUNS_ENDED;
    private static MSGS.DUSTY_DEATH_REASON.DeathReasons deathReason; 

    public static PlayerDataComponent CurrentPlayerDataComponent
    {
        get
        {
            // Lazy lookup: while nothing is cached, every entity with a PlayerDataComponent is
            // handed to GetPlayer. If none exists, player stays null and the callers' property
            // reads fail.
            if (player == null)
            {
                Entity.AffectAll(e => e.HasComponent<PlayerDataComponent>(), GetPlayer);
            }
            return player;
        }
	    // Assigning here skips GetPlayer, so freeCurrencyAtStart keeps its old value (0 if never
	    // captured).
	    set {
		   player = value;
	    }
    }

	[InitializeMethod]
	public static void Init()
	{
        MSGer.AddListener<MSGS.QUEST_COMPLETED>(OnQuestCompleted);
        MSGer.AddListener<MSGS.DUSTY_DEATH>(OnDeath); 
        // Run duration is measured from the pocket exit. A death before any pocket exit measures
        // from timeAtStartRun's initial 0.
        MSGer.AddListener<MSGS.DUSTY_POCKET_EXIT>(SetStartRunTime);
        MSGer.AddListener<MSGS.DUSTY_DEATH_REASON>(DeathReasonFound);

		DDNA.Instance.ClientVersion = Application.version;
		DDNA.Instance.StartSDK(USE_DEV_KEY ? DEV_KEY : LIVE_KEY, COLLECT_URL, ENGAGE_URL);
        
	}

    private static void DeathReasonFound(MSGS.DUSTY_DEATH_REASON msg)
    {
        // Kept until the next death reads it. After a death resets it, a death with no new reason
        // message reports Unknown.
        deathReason = msg.DeathReason;
    }

    private static void SetStartRunTime(MSGS.DUSTY_POCKET_EXIT msg)
    {
        timeAtStartRun = Time.time;
    }

    private static void GetPlayer(Entity e)
    {
        player = e.GetComponent<PlayerDataComponent>();
        freeCurrencyAtStart = player.FreeCurrency;
    }
    
    private static void OnQuestCompleted(MSGS.QUEST_COMPLETED msg)
    {
        // Reset to zero by OnDeath, so this counts quests since the last death, and
        // HolisticDataCapture's questsCompletedThisSession reports that same per-run count.
        ++QUESTS_COMPLETED;
    }
    
    private static void OnDeath(MSGS.DUSTY_DEATH msg)
    {
        ++RUNS_ENDED;
        // Example for runDuration: pocket exit at 12.5 s and death at 70 s gives 57.5.
        var evt = new GameEvent ("runEnded")
            .AddParam ("buildVersion", VersionNumberGenerator.CurrentVersion)
            .AddParam ("coinsThisRun", CurrentPlayerDataComponent.FreeCurrencyThisSession)
            .AddParam ("coinsTotal", CurrentPlayerDataComponent.FreeCurrency)
            .AddParam ("itemEffectCount", CurrentPlayerDataComponent.TotalItemEffects)
            .AddParam ("questsCompletedThisRun", QUESTS_COMPLETED)
            .AddParam ("reasonForRunEnd", deathReason)
            .AddParam ("runDuration", Time.time - timeAtStartRun)
            .AddParam ("scoreThisRun", (int)CurrentPlayerDataComponent.Score);

        DDNA.Instance.RecordEvent (evt);
        // Reset only after the event is recorded, so the event carries this run's values.
        QUESTS_COMPLETED = 0;
        deathReason = MSGS.DUSTY_DEATH_REASON.DeathReasons.Unknown;

    }
    
    public static void OnAppQuit()
    {
        Debug.Log("DeltaDnaSurfatron.OnAppQuit()");
    }

    public static void RegularDataCapture()
    {
        DDNA.Instance.RecordEvent(HolisticDataCapture("scheduledDataReport"));
    }

    public static GameEvent HolisticDataCapture(string eventName)
    {
        return new GameEvent(eventName)
            .AddParam("buildVersion", VersionNumberGenerator.CurrentVersion)
            .AddParam("coinsThisAppSession", CurrentPlayerDataComponent.FreeCurrency - freeCurrencyAtStart)
            .AddParam("coinsTotal", CurrentPlayerDataComponent.FreeCurrency)
            .AddParam("questsCompletedThisSession", QUESTS_COMPLETED)
            .AddParam("runsCompleted", RUNS_ENDED);
    }

}
