/*
 * Slides an air-time bar horizontally to show the float time left before the death timer. It fades
 * the bar in while the Dusty entity is detached and fades it out after the entity attaches or
 * dies. Message handlers only set goal values and the airTime flag; Update does all fading and
 * movement each frame.
 */
using UnityEngine;
using UnityEngine.UI;

using IXVELIX.Messages;
using IXVELIX.Interpolations;

public class GUI_AIR_TIME_BAR : MonoBehaviour, GUIInitialize
{
    [SerializeField] private Image	fillImg = default;
    [SerializeField] private RectTransform refRect = default;

    private RectTransform trans = default;
    private float deltaHeight = default;
    private float goal = default;
    private float normGoal = 1f;
    private float current = 1f;
    private float alphaLow = 0.1f;
    private bool airTime = default;

    public void Initialize()
    {
        trans = GetComponent<RectTransform>();

        MSGer.AddListener<MSGS.DUSTY_AIR_TIME_LEFT_UPDATED>(OnAirTimeUpdated);

        // Adds detach and attach listeners to each entity that has a DustyComponent when this
        // runs.
        Entity.AffectAll(x => x.HasComponent<DustyComponent>(), Dusty);
        normGoal = 1f;

        MSGer.AddListener<MSGS.DUSTY_DEATH>(HideAirTime);

        fillImg.color = fillImg.color.SetAlpha(0f);
    }

    void Dusty(Entity dusty)
    {
        dusty.Messager.AddListener<MSGS.ENTITY_DETACHED>(ShowAirTime);
        dusty.Messager.AddListener<MSGS.ENTITY_ATTACHED>(HideAirTime);
    }

    void OnAirTimeUpdated(MSGS.DUSTY_AIR_TIME_LEFT_UPDATED msg)
    {
        goal = msg.floatyData.currentFloatTime;
        goal = Mathf.Clamp(goal, 0f, msg.floatyData.deathTimer);

        // Fraction of time remaining: currentFloatTime 3 with deathTimer 10 gives 0.7, and the
        // clamp above keeps the result in 0..1.
        normGoal = 1f - goal / msg.floatyData.deathTimer;

        fillImg.color = msg.airTimeColor;
    }

    void ShowAirTime(MSGS.ENTITY_DETACHED msg)
    {
        airTime = true;
    }

    void HideAirTime(MSG msg)
    {
        airTime = false;
    }

    void Update()
    {
        if (airTime)
        {
            if (fillImg.color.a < 1f) {
                fillImg.color = fillImg.color.AddAlpha(0.015f);
            }
            else if (fillImg.color.a > 1f)
            {
                fillImg.color = fillImg.color.SetAlpha(1f);
            }
        }
        else
        {
            if (fillImg.color.a > alphaLow)
            {
                fillImg.color = fillImg.color.AddAlpha(-0.1f);
            }
            else if (fillImg.color.a == alphaLow)
            {
                normGoal = 1f;
            }
            else if (fillImg.color.a < alphaLow)
            {
                fillImg.color = fillImg.color.SetAlpha(alphaLow);
            }
        }


        Vector3 pos = fillImg.rectTransform.anchoredPosition;

        // Moves current 20% of the way to normGoal each frame; then x = width × current × 1.05, so
        // width 200 at current 0.5 gives 105.
        current = Interpolation.LerpUnclamped(current, normGoal, 0.2f);

        pos.x = refRect.rect.width * current * 1.05f;

        fillImg.rectTransform.anchoredPosition = pos;
    }
}
