/*
 * Pauses the game when this window opens and lets the player end the current run from it. EndRun
 * kills the first entity carrying a DustyComponent, unpauses, and switches the GUI through
 * PlayMode and then Clear.
 */
using System.Linq;
using System.Linq.Expressions;
using IXVELIX.Attributes.Formatting;
using IXVELIX.ObjectPooling;
using IXVELIX.Touching;
using IXVELIX;
using IXVELIX.Coroutines;
using IXVELIX.Messages;
using UnityEngine;
using UnityEngine.UI;

public class GUIWindowPause : GUIWindow
{
    public override void OpenWindow(bool toState)
    {
        base.OpenWindow(toState);
        if (toState)
            Pause.PAUSE();
    }

    public void EndRun()
    {
        // First throws if no entity has a DustyComponent.
        Entity currentDusty = Entity.FindEntities(x => x.HasComponent<DustyComponent>()).First();
        IXVELIX.Messages.MSGer.Post<MSGS.DUSTY_DEATH_REASON>(msg =>
        {
            msg.DeathReason = MSGS.DUSTY_DEATH_REASON.DeathReasons.EndRunFromPause;
        });

        currentDusty.Messager.PostMessage<MSGS.ENTITY_DEATH>(x => { });

        Pause.UNPAUSE();
        OpenGUI((int) WindowType.PlayMode);
        IXVELIX.Messages.MSGer.Post<MSGS.GUI_OPEN>(msg =>
        {
            msg.windowTypeToOpen = WindowType.Clear;
        });
    }
}
