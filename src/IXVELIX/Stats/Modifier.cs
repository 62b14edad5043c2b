/*
 * Describes one change to a Modifiable: a value, whether it stacks, whether it multiplies rather
 * than adds, and an optional lifetime.
 */
using UnityEngine;
using System.Runtime.Serialization;

/// <summary>
/// A class that can be applied to any Modifiable object.
/// </summary>
namespace IXVELIX.Stats {
	[System.Serializable]
	[DataContract]
	public class Modifier<T> {
		[DataMember]
		public string Name;
		[DataMember]
		public T Value;
		[DataMember]
		public bool Stacks = false;
		[DataMember]
		public bool IsMultiplicative = false;
		[DataMember]
		float duration = 0;
		[DataMember]
		bool useTimer = false;

		public Modifier(string name, T value) {
			Name = name;
			Value = value;
		}

		public float Duration {
			get {
				return duration;
			}
			set {
				duration = value;
				// Any positive duration turns the timer on; zero or less leaves the modifier in
				// place until it is removed.
				useTimer = (value > 0);
			}
		}

		public bool UsesTimer {
			get {
				return useTimer;
			}
		}

	}
}
