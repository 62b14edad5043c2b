/*
 * Moves a stamina fill image vertically to show current energy over maximum, eased each frame in
 * Update. It plays a curve animation when energy runs out and stops it when the bar is ready
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

using IXVELIX.Messages;
using IXVELIX.Interpolations;

public class GUI_STAMINA_BAR : MonoBehaviour, GUIInitialize
{
    [SerializeField] private Image	fillImg = default;
    [SerializeField] private RectTransform refRect = default;

    [SerializeField] private MonoAnimationCurveStateMachine anim = default;

    private RectTransform trans = default;
    private float deltaHeight = default;
    private float goal = default;
    private float current = default;
    private float normGoal = 1f;

    public void Initialize()
    {
        trans = GetComponent<RectTransform>();

        MSGer.AddListener<MSGS.GUI_ENERGY_UPDATED>(OnStaminaUpdated);
        MSGer.AddListener<MSGS.DUSTY_OUT_OF_ENERGY>(OnDustyOutOfEnergy);
        MSGer.AddListener<MSGS.DUSTY_ENERGY_BAR_READY>(OnEnergyBarReady);
        normGoal = 1f;
    }

    void OnDustyOutOfEnergy(MSG unused)
    {
        anim.Play();
    }

    void OnEnergyBarReady(MSG unused)
    {
        // When the bar is ready, resets the color-lerp graphic to cyan before stopping the
        // animation.
        this.GetComponent<MonoColorLerpAnimation>().colorLerpAnimation.graphic.color = Color.cyan;
        anim.Stop();
    }

    void OnStaminaUpdated(MSGS.GUI_ENERGY_UPDATED msg)
    {
        goal = msg.current;

        normGoal = goal / msg.max;
    }

    void Update()
    {
        Vector3 pos = fillImg.rectTransform.anchoredPosition;


        current = Interpolation.LerpUnclamped(current, normGoal, 0.1f);

        // At current 0 the fill sits a full reference height down; at 1 it sits at 0. For example,
        // height 300 at current 0.4 gives y = -180.
        pos.y = -refRect.rect.height + refRect.rect.height * current;

        fillImg.rectTransform.anchoredPosition = pos;
    }
}
