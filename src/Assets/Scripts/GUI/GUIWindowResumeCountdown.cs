/*
 * Counts 3, 2, 1, GO when opened, one real-time second each, then unpauses and hides itself.
 */
using System.Collections;
using IXVELIX.Coroutines;
using IXVELIX.Touching;
using IXVELIX.Messages;
using TMPro;
using UnityEngine;

public class GUIWindowResumeCountdown : GUIWindow
{
    [SerializeField]
    private TextMeshProUGUI text;
    private int countDown;

    private CoroutineWrapper wrapper;

    public IEnumerable Counter()
    {
        // After GO has been shown for a second the loop exits through yield break, so countDown
        // never goes negative.
        while (countDown >= 0)
        {
            if (countDown <= 0)
            {
                text.text = "GO";
            }
            else
            {
                text.text = countDown.ToString();
            }

            // The real-time wait keeps counting even when Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(1);

            if (countDown <= 0)
            {
                Pause.UNPAUSE();
                gameObject.SetActive(false);
                yield break;
            }

            countDown--;
        }
    }

    public override void OpenWindow(bool toState)
    {
        base.OpenWindow(toState);
        if (toState)
        {
            countDown = 3;
            // Stopping the old coroutine keeps a reopen from running two counters on the same
            // countDown.
            if (wrapper != null) wrapper.Stop();
            wrapper = new CoroutineWrapper(Counter());
            wrapper.Start();
        }
    }
}
