/*
 * Shows one pooled icon per active status effect and keeps its fill in step with the time left.
 * Status messages add, update or release icons in a dictionary keyed by sprite. The static lookup
 * reads icon positions through the instance stored at Initialize.
 */
using System.Collections.Generic;
using IXVELIX.ObjectPooling;
using IXVELIX.Touching;
using IXVELIX;
using IXVELIX.Messages;
using UnityEngine;
using UnityEngine.UI;

public class GUIWindowPlay : GUIWindow
{
    private static GUIWindowPlay instance;
    public Transform StatusEffectsContainer;
    
    /// <summary>
    /// Needs Initialize to have run so that instance is set. Returns Vector3.zero when no icon for
    /// that sprite is shown.
    /// </summary>
    public static Vector3 GetStatusEffectPosition(Sprite effectIcon)
    {
        if (instance.guiEffects.ContainsKey(effectIcon))
        {
            return instance.guiEffects[effectIcon].transform.position;
        }

        return Vector3.zero;
    }

    Dictionary<Sprite, Image> guiEffects = new Dictionary<Sprite, Image>();

    /// <summary>
    /// A ratio at or below zero removes the icon and returns it to the pool. Any positive ratio
    /// creates the icon the first time that sprite is seen, then sets fillAmount, so 0.4 sets
    /// fillAmount to 0.4.
    /// </summary>
    private void OnStatusUpdated(MSGS.GUI_UPDATE_STATUS_EFFECT msg)
    {
        if (msg.effectTimeLeftRatio <= 0)
        {
            if (guiEffects.TryGetValue((msg.statusSprite), out var image))
            {
                guiEffects.Remove(msg.statusSprite);
                image.GetComponent<RectTransform>().SetParent(null, false);
                ObjectPoolHandler.Release(image.gameObject);
            }
        }
        else
        {
            if (!guiEffects.TryGetValue((msg.statusSprite), out var image))
            {
                image = ObjectPoolHandler.Get<Image>("GUIStatusEffect");

                image.GetComponent<RectTransform>().SetParent(StatusEffectsContainer, false);
                image.gameObject.SetActive(true);
                image.sprite = msg.statusSprite;

                guiEffects.Add(msg.statusSprite, image);
            }

            image.fillAmount = msg.effectTimeLeftRatio;
        }
    }

    public override void Initialize()
    {
        base.Initialize();
        instance = this;
        
        IXVELIX.Messages.MSGer.AddListener<MSGS.GUI_UPDATE_STATUS_EFFECT>(OnStatusUpdated);
    }

    /// <summary>
    /// Pause and CountDown messages are ignored, so the play window keeps its current state under
    /// those overlays.
    /// </summary>
    public override void OpenWindow(MSGS.GUI_OPEN msg)
    {
        if (SpecialOpenConditions() && 
            msg.windowTypeToOpen != WindowType.Pause && 
            msg.windowTypeToOpen != WindowType.CountDown)
        {
            OpenWindow(msg.windowTypeToOpen == windowType);
        }
    }
}
