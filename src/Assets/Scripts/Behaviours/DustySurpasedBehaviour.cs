/*
 * Watches the first entity that has both DustyComponent and ViewComponent, found once on attach.
 * The first time its view rises more than 1.655 above this entity's SurpassVector3.y, it adds 0.5
 * to that entity's score multiplier, and the passed flag limits this to a single award.
 */
using System.Linq;
using MSGS;
using IXVELIX.Messages;
using UnityEngine;

public class DustySurpasedBehaviour : EntityBehaviour
{
	private bool passed;
	[FillComponent] public DustySurpasedComponent SurpassLocation { get; set; }

	private Entity DustyEntity { get; set; }
	
	protected override void OnEntityAttached()
	{
		DustyEntity =
			Entity.FindEntities(x => x.HasComponent<DustyComponent>() && x.HasComponent<ViewComponent>())
				.FirstOrDefault();
	}

	protected override bool UseUpdate() { return true; }
	protected override void Update()
	{
		if (DustyEntity.GetComponent<ViewComponent>().View.position.y - 1.655f > SurpassLocation.SurpassVector3.y && !passed)
		{
			DustyEntity.GetComponent<DustyScoreMultiplierComponent>().scoreMultiplier +=0.5f;
			this.passed = true;
		}
	}
}
