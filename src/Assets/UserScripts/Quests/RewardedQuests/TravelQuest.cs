/*
 * Holds the data for a two-stage distance quest: travel 2500 meters or float 1500 meters, with the
 * goal chosen by Condition.
 */
using UnityEngine;
using Entities;
using MSGS;
using IXVELIX.Messages;
using IXVELIX.API;
using ReferencesAndLinks;

namespace Quests
{
	[QuestComponentLink(typeof(TravelQuestBehaviour))]
	public class TravelQuest : QuestComponent
	{
		public override string Name => "To the pixelverse and back";

		private readonly string[] _descriptions;
		public override string[] Descriptions => _descriptions;

		public override Sprite Icon => ReferenceGetter.GetReference<Sprite>( "sprintIcon" );

		private RewardTiers[] _rewards = {RewardTiers.Worn, RewardTiers.Worn };
		public override RewardTiers[] Rewards => _rewards;
		
		private readonly float[] _ToValues = { 2500f, 1500f };
		
		public TravelQuest()
		{
			_descriptions = new string[]
			{
			
				"Travel " + _ToValues[0] + " meters",
				"Float " + _ToValues[1] + " meters",
			};
		}

		public override float ToValue => 	_ToValues[Condition];

		public override string Format => "0";
		/// <summary>
		/// Names the Condition indexes: Walking is 0 and Flying is 1, matching the order of
		/// _ToValues and of the descriptions.
		/// </summary>
		public static class Conditions { public const int Walking = 0, Flying = 1; }
	}

	
}
