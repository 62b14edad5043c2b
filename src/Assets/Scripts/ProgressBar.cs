/*
 * Progress bar that moves its fill rect sideways to show a fraction from 0 to 1. Setting Progress
 * clamps the value and either plays an animator clip that moves the fill from the old position to
 * the new one, or places the fill directly when NoAnimation is set.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using IXVELIX.Extensions;

public class ProgressBar  : MonoBehaviour {
    [SerializeField]
    TextMeshProUGUI progressText;
    [SerializeField]
    Animator animationController;
    [SerializeField]
    MonoTransformAnchoredPositionAnimation anim;
    [SerializeField]
    RectTransform fillTransform;
    
    float _progress;
    public bool NoAnimation = false;
    public float Progress
    {
        get
        {
            return _progress;
        }
        set
        {
            // The start position is taken before _progress changes, so the animation begins where
            // the bar currently is.
            anim.fromPosition = GetPositionFromProgress(_progress);
            _progress = Mathf.Clamp01(value);
            anim.toPosition = GetPositionFromProgress(_progress);
            if(!NoAnimation)
            {
                animationController.Play(0);
            }
            else
            {
                fillTransform.localPosition = GetPositionFromProgress(_progress);
            }
            
        }
    }

    public string Text
    {
        get
        {
            return progressText.text;
        }

        set
        {
            progressText.text = value;
        }
    }

    Vector3 GetPositionFromProgress(float progress)
    {
        // The fill is shifted left by the unfilled part. With a width of 200, a progress of 0
        // gives x = -200, 0.5 gives -100 and 1 gives 0.
        float width = fillTransform.rect.width;
        return new Vector3((-width + progress * width), 0);
    }
}
