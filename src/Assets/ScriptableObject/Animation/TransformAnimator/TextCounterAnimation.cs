/*
 * Writes an animated number into a TextMeshPro label. It lerps fromValue to toValue unclamped,
 * formats the result, then wraps it in preFix and postFix.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
public class TextCounterAnimation : IAnimatable
{
    public TextMeshProUGUI textLabel;
    public float fromValue;
    public float toValue;
    public string format;
    public string preFix;
    public string postFix;
    public void OnValueUpdate(float value)
    {
        // When the endpoints are equal, the lerp is skipped and toValue is shown directly.
        if (toValue == fromValue)
        {
            textLabel.text = preFix + toValue.ToString(format) + postFix;
        }else
        {
            textLabel.text = preFix + Mathf.LerpUnclamped(fromValue, toValue, value).ToString(format) + postFix;
        }
    }
}
