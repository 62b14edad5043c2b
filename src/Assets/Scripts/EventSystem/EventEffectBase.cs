/*
 * Base class for item effects: each is built with a function that maps an item's effect power to a
 * magnitude, applies itself in Trigger and describes itself in GetDescription. Subclasses reach
 * the Dusty entity through DustyDo or DustyFinder. Static helpers build description text: numbers
 * in bold yellow, trigger names in orange, and plural nouns, using the Color and Bold string
 * extensions.
 */
using UnityEngine;
using IXVELIX;
using System;
using System.Linq;

public abstract class EventEffectBase {
    /// <summary>
    /// Matches any entity carrying a DustyComponent; DustyDo takes the first match.
    /// </summary>
    protected static Func<IEntity, bool> DustyFinder = e => e.HasComponent<DustyComponent>();
	public static readonly Color NUMBER_COLOR = new Color (1f, 1f, 0f);

	/// <summary>
	/// Maps the raw effect power, such as a stack's power, to the amount the effect applies;
	/// subclasses call it again each time they need the value.
	/// </summary>
	protected Func<float, float> EvaluatePower;

	public EventEffectBase(Func<float, float> evaluatePower)
	{
		EvaluatePower = evaluatePower;
	}

	public abstract void Trigger(float effectPower);
	public abstract string GetDescription(float effectPower, bool available);

	/// <summary>
	/// First throws InvalidOperationException when no entity matches, so a Dusty entity must exist
	/// when an effect fires.
	/// </summary>
	protected void DustyDo(Action<Entity> expr) {
		expr (Entity.FindEntities (DustyFinder).First ());
	}

	public static string NUMBER_EFFECT(object input){
		return SetFormat (input.ToString());
	}

	public static string TRIGGER_EFFECT(object input){
		return input.ToString ().Color (new Color (1f, 0.5f, 0f));
	}

	/// <summary>
	/// Example: PLURAL(" shield", 2) gives " shields", while a count of 1, 0 or below adds nothing;
	/// when unavailable, "(s)" is appended whatever the count.
	/// </summary>
	public static string PLURAL(string baseWord, int count, bool available = true){
		if (available) {
			baseWord += count <= 1 ? string.Empty : "s";
		} else {
			baseWord += "(s)";
		}
		return baseWord;
	}

	public static string UNKNOWN_EFFECT(){
		return SetFormat ("??");
	}

	static string SetFormat(string s){
		return s.Color (NUMBER_COLOR).Bold();
	}
    
	/// <summary>
	/// Mathf.RoundToInt sends halves to the even number, so a power of 2.5 gives 2 and 3.5 gives 4.
	/// </summary>
	protected int EvaluatePowerInt(float effectPower)
    {
		return Mathf.RoundToInt(EvaluatePower(effectPower));
	}
}
