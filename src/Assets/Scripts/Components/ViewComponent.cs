/*
 * Links a view Transform to its owner entity through a ViewEntityReference on the view's
 * GameObject.
 */
using UnityEngine;

public class ViewComponent : IComponent
{
	private Transform view;

	public ViewComponent(Transform viewTransform, Entity owner)
	{
		View = viewTransform;
		
		var entityReference = viewTransform.GetComponent<ViewEntityReference>();
		if (entityReference == null) {
			// Adds the reference only when it is missing; an existing one is reused and its entity
			// overwritten.
			entityReference = viewTransform.gameObject.AddComponent<ViewEntityReference>();
		}
		entityReference.entity = owner;
	}

	public Transform View {
		get {
			return view;
		}
		set {
			view = value;
		}
	}
}
