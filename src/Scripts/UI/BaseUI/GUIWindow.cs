/*
 * Keeps a short history of opened window types that all windows share, and turns window requests
 * into GUI_OPEN messages that every registered window receives. OpenGUI and GUIGoBackStatic update
 * the history and post the message. Each window's OpenWindow handler then opens itself if its type
 * matches, hides otherwise, and records itself in the same history. Initialize must run before a
 * window can hear GUI_OPEN and GUI_CLOSE.
 */
using UnityEngine;
using System.Collections.Generic;
using IXVELIX.Messages;

public class GUIWindow : BaseGUIWindow
{
    /// <summary>
    /// Once the history holds more than this many types, the oldest entry is dropped.
    /// </summary>
    private const int PREVIOUS_WINDOW_STACK_SIZE = 3;
    /// <summary>
    /// Static, so every window instance shares one history; its last entry is the window most
    /// recently opened.
    /// </summary>
    protected static List<WindowType> previousWindows = new List<WindowType>();

    [Header("Base Window")]
    public WindowType windowType;
    public WindowType fallbackWindowType = WindowType.PocketMode;

    public virtual void OpenWindow(MSGS.GUI_OPEN msg)
    {
        // Determine if this is the window to open
        if (!SpecialOpenConditions())
            return;

        bool isTheWindowToOpen = windowType == msg.windowTypeToOpen;

        // Every listening window runs this, so each window whose type does not match gets false.
        OpenWindow(isTheWindowToOpen);

        // Chat
        if (windowType == WindowType.PlayMode)
        {
            if (isTheWindowToOpen)
            {
                // Opening play mode starts a fresh history, as pocket mode does below.
                InputHandler.DrawLine = true;
                previousWindows.Clear();
            }
            else
            {
                InputHandler.DrawLine = false;
            }
        }

        if (isTheWindowToOpen)
        {
            if (windowType == WindowType.PocketMode)
            {
                previousWindows.Clear();
            }
            else if (previousWindows.Count == 0 || previousWindows.LastFast() != windowType) // Only add window if we are not going backwards
                                                                                             // we check if previousWindows == 0 since it will return default window type otherwise if compared first
            {
                // OpenGUI has already pushed this type before posting, so the top matches here and
                // the type is not added twice.
                previousWindows.Add(windowType);

                if (previousWindows.Count > PREVIOUS_WINDOW_STACK_SIZE)
                    previousWindows.RemoveAt(0);
            }
        }
    }

    public virtual bool SpecialOpenConditions()
    {
        // While the tutorial stage is 0, only the Tutorial window and GUIWindowPocket instances
        // may open; any other window returns early and keeps its current state.
        if (Main.Instance.PlayerData.tutorialStage == 0 && windowType != WindowType.Tutorial && GetType() != typeof(GUIWindowPocket))
        {
            return false;
        }
        else
            return true;
    }

    public void OpenGUI(int windowType)
    {
        if (!SpecialOpenConditions())
            return;
        // Asking for the window already on top acts as a back step: with history [A, B],
        // OpenGUI(B) pops B and opens A.
        if (previousWindows.Count > 0 && previousWindows.LastFast() == (WindowType)windowType)
        {
            GUIGoBackStatic();
        }
        else
        {
            if (windowType == (int)WindowType.PocketMode)
                previousWindows.Clear();
            else if (previousWindows.Count == 0 || previousWindows.LastFast() != (WindowType)windowType) // Only add window if we are not going backwards
                                                                                                          // we check if previousWindows == 0 since it will return default window type otherwise if compared first
            {
                previousWindows.Add((WindowType)windowType);

                if (previousWindows.Count > PREVIOUS_WINDOW_STACK_SIZE)
                    previousWindows.RemoveAt(0);
            }

            MSGer.Post<MSGS.GUI_OPEN>((out_msg) =>
            {
                out_msg.windowTypeToOpen = (WindowType)windowType;
            });

            MSGer.Post<MSGS.AUDIO_PLAY>(x =>
            {
                x.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/GUI/GUIButtonClickAudio", true);
            });
        }
    }

    public void GUIGoBack()
    {
        GUIGoBackStatic();
    }

    public static void GUIGoBackStatic()
    {
        // With one entry or none there is nothing to return to, so the history is emptied and
        // pocket mode opens.
        if (previousWindows.Count > 1)
        {
            previousWindows.RemoveAt(previousWindows.Count - 1);
            MSGer.Post<MSGS.GUI_OPEN>((msg) =>
            {
                msg.windowTypeToOpen = previousWindows.LastFast();
            });
        }
        else
        {
            previousWindows.Clear();
            MSGer.Post<MSGS.GUI_OPEN>((msg) =>
            {
                msg.windowTypeToOpen = WindowType.PocketMode;
            });
        }

    }

    public override void Initialize()
    {
        base.Initialize();

        MSGer.AddListener<MSGS.GUI_OPEN>(OpenWindow);
        MSGer.AddListener<MSGS.GUI_CLOSE>((MSGS.GUI_CLOSE msg) =>
        {
            // Only the window whose type matches the request closes.
            if (msg.windowTypeToClose == windowType)
                CloseWindow();
        }
        );
    }
}
