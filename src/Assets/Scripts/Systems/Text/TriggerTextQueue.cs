/*
 * Shows item effect texts one after another as floating text, 0.3 seconds apart, through one
 * shared coroutine; Dusty's death clears texts still waiting.
 */
using System.Collections.Generic;
using System.Collections;
using IXVELIX.Coroutines;
using MSGS;

public static class TriggerTextQueue
{
    static float delay = 0.3f;
    
    static Queue<string> textQueue = new Queue<string>();
    
    /// <summary>
    /// One wrapper around one enumerator, shared by every TriggerText call.
    /// </summary>
    static CoroutineWrapper textShowerWrapper = new CoroutineWrapper(textShower());

    static TriggerTextQueue() {
        IXVELIX.Messages.MSGer.AddListener<DUSTY_DEATH>(msg => textQueue.Clear());
    }
    public static void TriggerText(string text)
    {
        textQueue.Enqueue(text);
        // Called on every enqueue; the coroutine drains whatever is queued.
        textShowerWrapper.Start();
    }

    static IEnumerable textShower()
    {
        // Waiting a frame lets texts queued in the same frame join this run.
        yield return null;
        while (textQueue.Count > 0)
        {
            FactoryFloatyText.CreateItemEffectFloatyText(textQueue.Dequeue());
            // The queue is checked again after each wait, so texts added meanwhile are shown in
            // order.
            yield return new UnityEngine.WaitForSeconds(delay);
        }
    }
}
