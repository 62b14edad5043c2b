/*
 * Keeps a base value and a list of applied modifiers, and computes the current value lazily:
 * changes set a dirty flag, and the next read folds the base through every modifier in the order
 * applied, using the add or multiply delegate that each modifier selects. Timed modifiers are
 * dropped on read once their duration has passed. The constructor is private, so instances come
 * from the Create factories or from Clone.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A class that can hold a value and modify it by different ways provided by the user.
/// </summary>
namespace IXVELIX.Stats {
	[System.Serializable]
	public class Modifiable<T> {
		bool dirty = true;

		T _baseValue;

		T _current;
		
		System.Func<T, T, T> Adder;
		
		System.Func<T, T, T> Multiplier;
		
		List<AppliedModifier<T>> appliedModifiers = new List<AppliedModifier<T>>();
		
		bool useTimer;

		
		Modifiable(T baseValue, System.Func<T, T, T> Adder, System.Func<T, T, T> Multiplier) {
			this._baseValue = baseValue;
			this.Adder = Adder;
			this.Multiplier = Multiplier;
		}
		
		public T BaseValue {
			get { return _baseValue; }
			set { _baseValue = value;
				dirty = true; }
		}
		
		public T CurrentValue
		{
			get
			{
				// The scan clears useTimer and sets it again only if a timed modifier is still
				// live, so later reads skip the scan once none remain.
				if(useTimer) {
					useTimer = false;
					for(int i = 0; i < appliedModifiers.Count; i++) {
						if(appliedModifiers[i].modifier.UsesTimer) {
							if(appliedModifiers[i].timeStamp + appliedModifiers[i].modifier.Duration < UnityEngine.Time.time) {
								appliedModifiers.Remove(appliedModifiers[i]);
								// Step back so the element that shifted into this slot is still
								// checked.
								i--;
								dirty = true;
							} else {
								useTimer = true;
							}
						}
					}
				}
				if (dirty)
				{
					_current = _baseValue;
					for (int i = 0; i < appliedModifiers.Count; i++)
					{
						// Order matters: base 10 with +5 then ×2 gives 30, but ×2 then +5 gives
						// 25.
						if(appliedModifiers[i].modifier.IsMultiplicative)
							_current = Multiplier(_current, appliedModifiers[i].modifier.Value);
						else
							_current = Adder(_current, appliedModifiers[i].modifier.Value);
					}
					dirty = false;
				}
				return _current;
			}
		}
		
		public void AddModifier(Modifier<T> mod) {
			// The same modifier instance is applied only once unless it stacks, and each
			// application keeps its own timestamp.
			if((!appliedModifiers.Any(x => x.modifier == mod) || mod.Stacks)) {
				dirty = true;
				useTimer = useTimer || mod.UsesTimer;
				appliedModifiers.Add(new AppliedModifier<T>(mod, UnityEngine.Time.time));
			}
		}
		
		public void RemoveModifier(Modifier<T> mod) {
			dirty = true;
			if(appliedModifiers.Count > 0) {
				AppliedModifier<T> found = appliedModifiers.FirstOrDefault(x => x.modifier == mod);
				if(found != null) {
					appliedModifiers.Remove(found);
				}
			}
		}
		
		public  Modifiable<T> Clone()
		{
			Modifiable<T> cloned = new Modifiable<T>(_baseValue, Adder, Multiplier);
			cloned._current = _current;
			cloned.dirty = dirty;
			cloned.useTimer = useTimer;
			cloned.appliedModifiers = new List<AppliedModifier<T>>(appliedModifiers);
			return cloned;
		}

		public static Modifiable<float> Create(float baseValue) {
			return new Modifiable<float>(
				baseValue,
				(a, b) => a + b,
				(a, b) => a * b);
		}

		public static Modifiable<int> Create(int baseValue) {
			return new Modifiable<int>(
				baseValue,
				(a, b) => a + b,
				(a, b) => a * b);
		}

		public static implicit operator T(Modifiable<T> mod)
		{
			return mod.CurrentValue;
		}
	}
}
