/*
 * Keeps a list of windows that register themselves by message and, when asked to open a window
 * type, activates only the windows of exactly that type and deactivates the rest. For each window
 * whose active state changes, it posts a fullscreen message. InitializeManager must run before any
 * window registers, since it clears the list and subscribes both handlers.
 */
using System.Collections.Generic;
using IXVELIX.Messages;
using UnityEngine;

public abstract class WindowBase : MonoBehaviour
{
}

namespace IXVELIX.GUI
{
    public static class WindowHandler
    {
        static readonly List<WindowBase> windows = new List<WindowBase>();

        public static void InitializeManager()
        {
            windows.Clear();
            MSGer.AddListener<MSGS.GUI_BASEWINDOW_REGISTER>(Register);
            MSGer.AddListener<MSGS.GUI_OPEN_WINDOWBASE>(Open);
        }

        static void Register(MSGS.GUI_BASEWINDOW_REGISTER msg)
        {
            if (!windows.Contains(msg.windowBase)) windows.Add(msg.windowBase);
        }

        static void Open(MSGS.GUI_OPEN_WINDOWBASE msg)
        {
            // Destroyed windows compare equal to null under Unity, so they are dropped before
            // their gameObject is touched.
            windows.RemoveAll(w => w == null);
            // The loop walks a copy because a listener of the posted message may register a
            // window, which would break a foreach over the live list.
            foreach (WindowBase window in windows.ToArray())
            {
                bool isOpening = window.GetType() == msg.windowBase;
                if (window.gameObject.activeSelf == isOpening) continue;
                window.gameObject.SetActive(isOpening);
                MSGer.Post<MSGS.GUI_FULLSCREEN_WINDOWBASE>(m => { m.isOpening = isOpening; m.windowBase = window; });
            }
        }
    }
}
