/*
 * Shows tutorial speech bubbles in response to global show and close messages. A show message
 * fills the text and progress bar, and if it asks for movement, it aims the move animation at the
 * bottom or top y and fires the "CloseSpeech" trigger. A close message aims the bubble at the
 * hidden y below the screen. OnExpandFinished then reveals the text, and the progress bar only
 * when the last show message asked for one.
 */
using GameEngine;
using System;
using TMPro;
using UnityEngine;
using MSGS;
using IXVELIX.Messages;
using IXVELIX.Extension;

public class GUITutorialMessage : MonoBehaviour, GUIInitialize
{
    [SerializeField]
    private TextMeshProUGUI descriptionText;
    [SerializeField]
    private ProgressBar progressBar;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private MonoTransformAnchoredPositionAnimation moveAnim;

    private bool useProgress;
    /// <summary>
    /// Anchored y targets for the hidden, bottom and top bubble positions.
    /// </summary>
    private float yHideBottom = -86f, yShowBottom = 517f, yShowTop = 1858f;

    public void Initialize()
    {
        gameObject.SetActive(true);

        MSGer.AddListener<TUTORIAL_MSG_SHOW>(OnTutorialShow);
        MSGer.AddListener<TUTORIAL_MSG_CLOSE>(OnTutorialClose);
    }

    void OnTutorialShow(TUTORIAL_MSG_SHOW msg)
    {
        descriptionText.text = msg.Description;
        useProgress = msg.UseProgress;
        progressBar.Progress = msg.Progress;
        progressBar.Text = msg.ProgressText ?? string.Empty;

        if (msg.moveAnimation)
        {
            var yPosition = (msg.positionBottom ? yShowBottom : yShowTop);
            // Only y changes; the current x of the animated transform is kept.
            moveAnim.toPosition = moveAnim.animatedTransform.anchoredPosition
                .Where2(y: yPosition);

            anim.SetTrigger("CloseSpeech");
        }
    }

    private void OnTutorialClose(TUTORIAL_MSG_CLOSE msg)
    {
        moveAnim.toPosition = moveAnim.animatedTransform.anchoredPosition
            .Where2(y: yHideBottom);

        anim.SetTrigger("CloseSpeech");
    }

    public void OnExpandFinished()
    {
        descriptionText.gameObject.SetActive(true);
        progressBar.gameObject.SetActive(useProgress);
    }
}
