/*
 * Opens this popup when a GUI_OPEN_POPUP message names its popupWindowType; Initialize subscribes
 * instead of deactivating the object.
 */
using UnityEngine;
using IXVELIX.Messages;

public class GUIPopup : BaseGUIWindow
{
    [Header("Popup Window")]
    public PopupWindowType popupWindowType;

    public override void Initialize()
    {
        MSGer.AddListener<MSGS.GUI_OPEN_POPUP>(OpenWindow);
    }

    public virtual void OpenWindow(MSGS.GUI_OPEN_POPUP msg)
    {
        if (popupWindowType == msg.popupToOpen)
            OpenWindow(true);
    }
}
