using UnityEngine;

public static class Placement {

	/// <summary>
	/// Finds a raycast collision position based on the arguments given,
	/// returns true if the raycast hit something and stores the Vector3 position in the given output param.
	/// Optional: You can supply the layermask for the raycast too.
	/// </summary>
	/// <returns><c>true</c>, if closest collision was found, <c>false</c> otherwise.</returns>
	/// <param name="origin">Origin.</param>
	/// <param name="direction">Direction.</param>
	/// <param name="output">Output.</param>
	/// <param name="mask">Mask.</param>
	public static bool FindClosestCollision(Vector3 origin, Vector3 direction, ref Vector3 output, int mask = 1) {
		// The ray has no distance limit, and output is left untouched on a miss. The default mask
		// of 1 covers only the first layer.
		RaycastHit hitInfo;
		if(Physics.Raycast(origin, direction, out hitInfo, Mathf.Infinity, mask)){
			output = hitInfo.point;
			return true;
		}
		return false;
	}
}
