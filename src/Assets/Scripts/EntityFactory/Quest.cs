/*
 * Pairs every concrete quest component type with the behaviour type named by its link attribute,
 * then builds activated quest entities from those pairs. PopulateQuestPool scans all loaded
 * assemblies once at initialization to fill the pool. Each Create method ends in
 * CreateSpecificWithMeta, which puts a meta component, the quest component and the behaviour on a
 * new entity.
 */
namespace EntityFactory
{
	using UnityEngine;
	using EntityComp;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using IXVELIXCore;
	using IXVELIX.Messages;

	[InitializeClass(0)]
	public static class Quest
	{
		private static List<KeyValuePair<Type, Type>> questPool = new List<KeyValuePair<Type, Type>>();

		[InitializeMethod]
		private static void PopulateQuestPool()
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				var types = assembly.GetTypes();
				List<Type> validQuests = types.Where(
					t =>
						typeof(QuestComponent).IsAssignableFrom(t) &&
						!t.IsAbstract).ToList();

				foreach (var quest in validQuests)
				{
					var link = (QuestComponentLinkAttribute)quest.GetCustomAttributes(typeof(QuestComponentLinkAttribute), false).FirstOrDefault();
					// A type that lacks the link attribute, or links to a type that is not a
					// QuestBehaviour, is logged and left out of the pool.
					if (link == null)
					{
						Debug.LogError("Quest component [" + quest.Name + "] did not use [QuestComponentLinkAttribute()] to specify it's corresponding behaviour type.");
						continue;
					}
					else if (!typeof(QuestBehaviour).IsAssignableFrom(link.behaviourType))
					{
						Debug.LogError("Quest component[" + quest.Name + "] links to behaviour [" + link.behaviourType.Name + "] but that behaviour is not an [QuestBehaviour].");
						continue;
					}

					questPool.Add(new KeyValuePair<Type, Type>(quest, link.behaviourType));
				}
			}
		}

		/// <summary>
		/// Creates a random quest
		/// </summary>
		public static Entity CreateRandom()
		{
			return CreateFromPoolKVP(questPool.Random());
		}

		public static Entity CreateFromType<T> () where T : QuestComponent
		{
			// If T was never pooled, Find returns a default pair whose null Key makes
			// CreateInstance throw.
			return CreateFromPoolKVP(questPool.Find(delegate(KeyValuePair<Type, Type> x) { return x.Key == typeof(T); } ));
		}

		private static Entity CreateFromPoolKVP(KeyValuePair<Type, Type> kvp)
		{
			var qc = (QuestComponent)Activator.CreateInstance(kvp.Key);
			var qb = (QuestBehaviour)Activator.CreateInstance(kvp.Value);

			// Picks a description index with an exclusive upper bound, so 3 descriptions give 0, 1
			// or 2. With no descriptions Range(0, 0) returns 0.
			qc.Condition = UnityEngine.Random.Range(0, qc.Descriptions.Length);
			return CreateSpecific(qc, qb);
		}

		/// <summary>
		/// Given a quest and behaviour, constructs and initializes a quest entity.
		/// </summary>
		public static Entity CreateSpecific(QuestComponent qc, QuestBehaviour qb)
		{
			var newQmc = new QuestMetaComponent();
			newQmc.questComponent = qc;

			return CreateSpecificWithMeta(qc, qb, newQmc);
		}

		public static Entity CreateFromQuestMetaComponent(QuestMetaComponent qmc)
		{

			var link = (QuestComponentLinkAttribute)qmc.questComponent.GetType().GetCustomAttributes(typeof(QuestComponentLinkAttribute), false).FirstOrDefault();

			// Reuses the stored meta and quest component and rebuilds only the behaviour, taking
			// its type from the link attribute on the component's runtime type.
			return CreateSpecificWithMeta(qmc.questComponent, (QuestBehaviour)Activator.CreateInstance(link.behaviourType), qmc);
		}




		/// <summary>
		/// Only keeps entity names distinct: "Some quest 0", "Some quest 1", and so on.
		/// </summary>
		private static int counter = 0;

		private static Entity CreateSpecificWithMeta(QuestComponent qc, QuestBehaviour qb, QuestMetaComponent qmc)
		{
			Entity quest = new Entity("Some quest " + counter++);
			quest.AddComponent<QuestMetaComponent>(qmc);
			quest.AddComponent(qc);
			quest.AddBehaviours(qb);

			quest.Activate();
			return quest;
		}
		
	}
}
