using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes button changes color of multiple graphics at once
/// </summary>
public class ButtonMultipleTargetGraphics : Button {
    // list of extra target graphics for the selectable object to target ie: if you have 3 separate text components
    public Graphic[] extraTargetGraphics;

    protected override void DoStateTransition(SelectionState state, bool instant) {
        base.DoStateTransition(state, instant);

        Color tintColor;
        int i;

        switch (state) {
            case SelectionState.Normal:
                tintColor = this.colors.normalColor;                
                break;
            case SelectionState.Highlighted:
                tintColor = this.colors.highlightedColor;
                break;
            case SelectionState.Pressed:
                tintColor = this.colors.pressedColor;
                break;
            case SelectionState.Disabled:
                tintColor = this.colors.disabledColor;
                break;
            default:
                tintColor = Color.magenta;
                break;
        }

        for (i = 0; i < extraTargetGraphics.Length; i++) {
            if (extraTargetGraphics[i] == null) continue;

            extraTargetGraphics[i].CrossFadeColor(tintColor, this.colors.fadeDuration, true, true);
        }
    }
}
