using UnityEngine;

/// <summary>
/// A class what can hold data relating to a Modifier that has been applied and the time it was added.
/// </summary>
namespace IXVELIX.Stats {
	/// <summary>
	/// Pairs a modifier with the time it was applied, as given by the caller.
	/// </summary>
	[System.Serializable]
	public class AppliedModifier<T> {

		public float timeStamp;
		public Modifier<T> modifier;

		public AppliedModifier(Modifier<T> modifier, float timeStamp) {
			this.modifier = modifier;
			this.timeStamp = timeStamp;
		}
	}
}
