/*
 * Opens and closes a window GameObject. With no Animator assigned it simply toggles the object;
 * otherwise it fires animator triggers.
 */
using UnityEngine;

public class BaseGUIWindow : WindowBase, IInitialize
{
    public Animator windowAnimator = default;

    public virtual void Initialize()
    {
        gameObject.SetActive(false);
    }

    public virtual void OpenWindow(bool toState)
    {
        if (windowAnimator == null)
        {
            gameObject.SetActive(toState);
            return;
        }

        windowAnimator.SetTrigger("Escape");

        // Opening activates an inactive object. When closing with an animator, this code never
        // deactivates it and only fires Exit in Animate.
        if (!gameObject.activeSelf)
        {
            if(toState)
                gameObject.SetActive(true);
        }

        Animate(toState);
    }

    public virtual void CloseWindow()
    {
        OpenWindow(false);
    }

    public virtual void Animate(bool toState)
    {
        if (!toState)
        {
            windowAnimator.SetTrigger("Exit");
        }
    }
}
