/*
 * Holds a saved effect ID and power, and gets its icon, name and descriptions by looking the ID up
 * in ItemEffectSystem.itemEffects. Enabling and disabling pass this instance itself to
 * ItemEffectSystem.
 */
using enums.Items;
using UnityEngine;
using enums.Crae;

public class ItemEffectInfo
{
	[SaveLocal]
	public string ID { get; set; }
	[SaveLocal]
	public float EffectPower { get; set; }

	public ItemEffectInfo ()
	{
		ID = "-1";
		EffectPower = -1f;
	}

	public ItemEffectInfo (string ID, float EffectPower)
	{
		this.ID = ID;
		this.EffectPower = EffectPower;
	}

	public void SetState(bool enabled)
	{
		if (enabled) 
		{
			this.Enable ();
		}
		else
		{
			this.Disable ();
		}
	}

	public void Enable()
	{
		ItemEffectSystem.EnableEffect (this);
	}

	public void Disable()
	{
		ItemEffectSystem.DisableEffect (this);
	}

	public Sprite Icon
	{
		get
		{
			return ItemEffectSystem.itemEffects[ID].Icon;
		}
	}
	public string Name
	{
		get
		{
			return ItemEffectSystem.itemEffects[ID].Name;
		}
	}
	public string Description
	{
		get
		{
			// The boolean argument is the only difference from UnknownDescription; both pass this
			// instance's EffectPower.
			return ItemEffectSystem.itemEffects [ID].GetDescription (this.EffectPower, true);
		}
	}
	public string UnknownDescription
	{
		get 
		{
			return ItemEffectSystem.itemEffects [ID].GetDescription (this.EffectPower, false);
		}
	}

	public override string ToString () 
	{
		// Joins the bracketed Name with the full Description, so ID is looked up twice.
		return Name.Brackets () + " " + Description;
	}
}
