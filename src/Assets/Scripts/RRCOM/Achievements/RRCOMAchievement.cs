/*
 * Base for staged achievements: Progress selects a stage from the ascending stageGoals and reports
 * stage changes to the game service. Dusty entities get a score multiplier bonus of 0.1 per stage.
 * Activate applies the bonus and then calls the subclass hook, and Deactivate reverses both.
 */
using System;

[Serializable]
[FullSerializer.fsObject (MemberSerialization = FullSerializer.fsMemberSerialization.OptIn)]
public abstract class RRCOMAchievement
{
	public       string title;
	public       string description;
	public       string globalAchievementId;
	public       int[]  stageGoals;
	private      int    _progress;
	private      float  _appliedBonus;
	public const float  ACHIEVEMENT_MULTIPLIER_BONUS = 0.1f;

	/// <summary>
	/// Index of the first goal not yet reached; with goals 10, 100, 1000…, progress 0 gives 0, 150
	/// gives 2 and 100000 or more gives 5.
	/// </summary>
	public int stage
	{
		get
		{
			for (int i = 0; i < stageGoals.Length; i++)
			{
				if (Progress < stageGoals[i])
					return i;
			}
			return stageGoals.Length;
		}
	}

	public float ProgressPercent
	{
		get
		{
			if (stage >= stageGoals.Length)
				return 1;
			// Measured from zero against the current goal: 150 of 1000 gives 0.15.
			return Progress / (float) stageGoals[stage];
		}
	}

	[SaveLocal]
	public int Progress
	{
		get { return _progress; }
		set
		{
			// stage reads stageGoals, so a subclass must set stageGoals before it first assigns
			// Progress.
			int oldStage = stage;
			_progress = value;
			int newStage = stage;

			if (GameServiceAndCloudInitializer.UsingGameService)
			{
				if (oldStage != newStage)
				{
					// Going from 9 to 10 reports the id with "_1" at 100; a jump across several
					// goals reports only the final stage.
					NPBinding.GameServices
						.ReportProgressWithGlobalID(globalAchievementId + "_" + newStage, 100, (x,y)=>{});
				}
			}
		}
	}

	protected static Func<IEntity, bool> DustyPredicate = e => e.HasComponent<DustyComponent>();

	public abstract void OnActivate();

	public abstract void OnDeactivate();

	public void Activate()
	{
		Entity.AffectAll(DustyPredicate, ApplyBonus);
		OnActivate();
	}

	public void Deactivate()
	{
		Entity.UnAffectAll(DustyPredicate, ApplyBonus, UnApplyBonus);
		OnDeactivate();
	}

	void ApplyBonus(Entity dusty)
	{
		// The amount is stored so UnApplyBonus subtracts what was added even if stage has changed;
		// stage 3 adds 0.3.
		_appliedBonus = stage * ACHIEVEMENT_MULTIPLIER_BONUS;
		dusty.GetComponent<DustyScoreMultiplierComponent>().scoreMultiplier += _appliedBonus;
	}

	void UnApplyBonus(Entity dusty)
	{
		dusty.GetComponent<DustyScoreMultiplierComponent>().scoreMultiplier -= _appliedBonus;
	}
}
