/*
 * A button that flips a true/false state on each click and tints its target graphic with one of
 * two serialized colors to show that state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using UnityEngine.Events;
using UnityEngine.Sprites;
using UnityEngine.EventSystems;

public class ToggleButton : Button
{
    bool toggled = false;
    [SerializeField]
    Color toggledColor;
    [SerializeField]
    Color unToggledColor;

    public override void OnPointerClick(PointerEventData eventData)
    {
        // The state flips before the base click handler runs, so onClick listeners read the new
        // value.
        Toggled = !Toggled;
        base.OnPointerClick(eventData);
    }

    public bool Toggled
    {
        get
        {
            return toggled;
        }

        set
        {
            toggled = value;
            RedrawVisuals();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Repaints on enable so the tint matches the current state.
        RedrawVisuals();
    }

    public void RedrawVisuals()
    {
        if(targetGraphic != null)
        {
            targetGraphic.color = Toggled ? toggledColor : unToggledColor;
        }
    }
}
