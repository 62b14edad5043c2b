/*
 * Calls the player data's OpenRewards each time the entity's messager delivers
 * DUSTY_POCKET_REACHED; the listener is added on attach and is not removed in this class.
 */
using System.Collections.Generic;
using MSGS;

public class OpenRewardBehaviour : EntityBehaviour
{
	public override List<System.Type> GetIncompatibleBehaviours() { return null; }
	protected override bool UseUpdate() { return false; }
	protected override void OnEntityAttached()
	{
		this.AttachedEntity.Messager.AddListener<DUSTY_POCKET_REACHED>((DUSTY_POCKET_REACHED msg)=>
		{
			Singleton<Main>.Instance.PlayerData.OpenRewards();
		});
	}
}
