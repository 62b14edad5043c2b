/*
 * Plays an idle voice line while this window's object is active and nothing resets the timer. The
 * timer starts at -10, so the first line comes after 25 seconds and later lines every 15 seconds.
 * Reward screen messages freeze the count.
 */
using IXVELIX.Coroutines;
using IXVELIX.ObjectPooling;
using IXVELIX.Scenes;
using IXVELIX.Messages;
using IXVELIX;
using UnityEngine;

public class GUIWindowPocket : GUIWindow
{
    private bool pause;
    private float idleTime = -10;

    public void OnPlay()
    {
        MSGer.Post<MSGS.GUI_ON_PLAY>(msg => { });

        MSGer.Post<MSGS.GUI_OPEN>(outMsg => { outMsg.windowTypeToOpen = WindowType.PlayMode; });
    }

    public void GoToPocketGUI()
    {
        // Going home resets the idle timer to the same -10 offset and drops the window history
        // before PocketMode opens.
        idleTime = -10;
        previousWindows.Clear();
        MSGer.Post<MSGS.GUI_OPEN>(msg =>
        {
            msg.windowTypeToOpen = WindowType.PocketMode;
        });
    }

    public override void Initialize()
    {
        base.Initialize();

        MSGer.AddListener<MSGS.GUI_REWARD_SCREEN_OPENED>(msg =>
        {
            pause = true;
        });
        
        MSGer.AddListener<MSGS.GUI_REWARD_SCREEN_CLOSED>(msg =>
        {
            pause = false;
        });
    }

    private void Update()
    {
        if (!pause)
        {
            idleTime += Pause.DeltaTime;
        }

        if (idleTime > 15)
        {
            MSGer.Post<MSGS.AUDIO_PLAY>(msg => { msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Voice/IdleWaitVoice"); });
            idleTime = 0;
        }
    }
}
