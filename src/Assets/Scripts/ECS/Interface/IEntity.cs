/*
 * Lets callers ask an entity whether it has components or behaviours, by generic type or by Type.
 */
using System;

public interface IEntity 
{
	bool HasComponent<T>() where T : IComponent;
	bool HasComponent(Type type);
	bool HasComponents(params Type[] types);

	bool HasBehaviour<T>() where T : EntityBehaviour;
	bool HasBehaviour(Type type);
	bool HasBehaviours(params Type[] types);
}
