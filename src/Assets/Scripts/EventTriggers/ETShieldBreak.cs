/*
 * Two event triggers watch entities found by DustyFinder for lost shields. Once such an entity is
 * attached, one trigger fires once per shield charge lost, and the other fires only when no
 * charges remain.
 */
using MSGS;

namespace EventTriggers
{
	public class ETShieldBreak : EventTriggerBase
	{
		public ETShieldBreak ()
		{
			Entity.AffectAll (DustyFinder, (Entity e) =>
			{
				e.Messager.AddListener<ENTITY_ATTACHED>((ENTITY_ATTACHED msg) =>
				{
					IXVELIX.Messages.MSGer.AddListener<DUSTY_SHIELD_UPDATED>((DUSTY_SHIELD_UPDATED shields) =>
					{
						// PreviousAvailable 3 and Available 1 gives 2, so the event is raised
						// twice. A gain or no change gives zero or less and raises nothing.
						var break_count = shields.PreviousAvailable - shields.Available;
						if(break_count > 0)
						{
							for(var i = 0; i < break_count; i++)
							{
								RaiseEvent();
							}
						}
					});
				});
			});
		}

		public override string GetDescription ()
		{
			return "shield lost";
		}
	}

	public class ETLastShieldBreak : EventTriggerBase
	{
		public ETLastShieldBreak ()
		{
			Entity.AffectAll (DustyFinder, (Entity e) =>
			{
				e.Messager.AddListener<ENTITY_ATTACHED>((ENTITY_ATTACHED msg) =>
				{
					e.Messager.AddListener<DUSTY_LOST_SHIELD>((DUSTY_LOST_SHIELD unused) =>
					{
						if(e.GetComponent<ShieldComponent>().Charges == 0)
						{
							RaiseEvent();
						}
					});
				});
			});
		}

		public override string GetDescription ()
		{
			return "last shield lost";
		}
	}
}
