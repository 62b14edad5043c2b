/*
 * Blends a reward slot's images toward a faded tint and its background toward green by a progress
 * value. Setting toState false runs the blend the other way.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GUIDailyReward : MonoLerpBase
{
    [SerializeField]
    public Image background;
    public Image[] visuals;
    private bool toState;

    Color achievedBackgroundColor = Color.green;
    Color defaultColor = Color.white;
    Color achievedColor = new Color(1f, 1f, 1f, 0.6f);

    public void SetReward(bool toState, bool updateVisuals)
    {
        this.toState = toState;
        if(updateVisuals)
        {
            // This calls OnValueUpdate(1f) once per entry, so an empty visuals array skips the
            // immediate update.
            for (int i = 0; i < visuals.Length; i++)
                OnValueUpdate(1f);
        }
    }

    public override void OnValueUpdate(float f)
    {
        float a;

        // For example, f = 0.25 with toState false gives a = 0.75.
        if(toState)
        {
            a = f;
        }
        else
        {
            a = 1f - f;
        }

        for (int i = 0; i < visuals.Length; i++)
            visuals[i].color = Color.Lerp(defaultColor, achievedColor, a);

        background.color = Color.Lerp(defaultColor, achievedBackgroundColor, a);
    }

}
