/*
 * Holds a single modifiable float multiplier, stored as a settable property.
 */
using UnityEngine;

public class CurrencyComponent : IComponent
{
    public IXVELIX.Stats.Modifiable<float> Multiplier { get; set; }
}
