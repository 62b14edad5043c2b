/*
 * Small shared contracts for path-finding nodes, initialization, value-driven animation and mouse
 * interaction.
 */
using System.Collections.Generic;

public interface IAStarNode{
	/// <summary>
	/// Returns each reachable neighbour mapped to a float weight for that edge.
	/// </summary>
	Dictionary<IAStarNode, float> GetNeighbours();
}



public interface GUIInitialize {

	void Initialize();

}

public interface IInitialize {
	void Initialize();
}

public interface IAnimatable {
	void OnValueUpdate(float value);
}

public interface IMouseInteractable{
	void MouseEnter();
	void MouseExit();

	void MouseDown();
	void MouseUp();
}
