/*
 * Routes keyboard and mouse input to callbacks kept in named binding groups, with one group active
 * at a time. Bind and unbind calls are only queued. Update applies queued unbinds, then queued
 * binds, then runs mouse movement hooks and the press, hold and release bindings of the active
 * group. Last, it casts a ray under the cursor to send enter, exit, down and up calls to an
 * IMouseInteractable. SetBindingGroup points the active dictionaries at the group's own
 * dictionaries, so changes applied to that group show up in the active set at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputBinding : Singleton<InputBinding>
{

    #region VARIABLES

    //Mouse Move Hooks Groups
    Dictionary<string, Dictionary<KeyCode, Action>> keyPressGroups = new Dictionary<string, Dictionary<KeyCode, Action>>();
    /// <summary>
    /// Each group maps a key to one action per event kind, so binding a key again in a group
    /// replaces its action instead of adding a second one.
    /// </summary>
    Dictionary<string, Dictionary<KeyCode, Action>> keyReleaseGroups = new Dictionary<string, Dictionary<KeyCode, Action>>();
    Dictionary<string, Dictionary<KeyCode, Action>> keyHoldGroups = new Dictionary<string, Dictionary<KeyCode, Action>>();
    /// <summary>
    /// Mouse movement hooks per group; unlike key bindings, HookMouseMovement and
    /// UnHookMouseMovement change these lists right away.
    /// </summary>
    Dictionary<string, List<Action<float, float>>> mouseHookGroups = new Dictionary<string, List<Action<float, float>>>();

    //Key Binding System
    Dictionary<KeyCode, Action> keyPress = new Dictionary<KeyCode, Action>();
    /// <summary>
    /// The active dictionaries are the same objects as the current group's entries, not copies;
    /// SetBindingGroup assigns them.
    /// </summary>
    Dictionary<KeyCode, Action> keyRelease = new Dictionary<KeyCode, Action>();
    Dictionary<KeyCode, Action> keyHold = new Dictionary<KeyCode, Action>();

    //Mouse Movement Hooks
    List<Action<float, float>> mouseHook = new List<Action<float, float>>();

    //UnBind/Bind Commands Storing
    List<KeyValuePair<string, KeyCode>> unBindPressList = new List<KeyValuePair<string, KeyCode>>();
    /// <summary>
    /// Pending (group, key) removals and, below, pending (group, (key, action)) additions, filled
    /// by the public bind methods and drained at the start of the next Update.
    /// </summary>
    List<KeyValuePair<string, KeyCode>> unBindHoldList = new List<KeyValuePair<string, KeyCode>>();
    List<KeyValuePair<string, KeyCode>> unBindReleaseList = new List<KeyValuePair<string, KeyCode>>();
    List<KeyValuePair<string, KeyValuePair<KeyCode, Action>>> bindPressList = new List<KeyValuePair<string, KeyValuePair<KeyCode, Action>>>();
    List<KeyValuePair<string, KeyValuePair<KeyCode, Action>>> bindHoldList = new List<KeyValuePair<string, KeyValuePair<KeyCode, Action>>>();
    List<KeyValuePair<string, KeyValuePair<KeyCode, Action>>> bindReleaseList = new List<KeyValuePair<string, KeyValuePair<KeyCode, Action>>>();

    //Mouse Event Toogle
    bool mouseEvents = true;

    //Delegates
    public static event Action<string> OnBindingGroupChanged;

    string currentGroup = "default";

    #endregion

    #region UNITY_Methods

    void Start()
    {
        SetBindingGroup(currentGroup);
    }

    /// <summary>
    /// Queues are drained before any loop, so no dictionary changes while a foreach walks it. All
    /// unbinds run before all binds, so a key unbound and rebound in the same frame ends up bound,
    /// whatever the call order.
    /// </summary>
    void Update()
    {
        #region  UNBIND COMMANDS TO AVOID MODIFICATIONS ON THE ITERATION

        for (int i = 0; i < unBindPressList.Count; i++)
        {
            if (keyPressGroups.ContainsKey(unBindPressList[i].Key))
            {
                keyPressGroups[unBindPressList[i].Key].Remove(unBindPressList[i].Value);
            }
        }

        unBindPressList.Clear();

        for (int i = 0; i < unBindHoldList.Count; i++)
        {
            if (keyHoldGroups.ContainsKey(unBindHoldList[i].Key))
            {
                keyHoldGroups[unBindHoldList[i].Key].Remove(unBindHoldList[i].Value);
            }
        }

        unBindHoldList.Clear();

        for (int i = 0; i < unBindReleaseList.Count; i++)
        {
            if (keyReleaseGroups.ContainsKey(unBindReleaseList[i].Key))
            {
                keyReleaseGroups[unBindReleaseList[i].Key].Remove(unBindReleaseList[i].Value);
            }
        }

        unBindReleaseList.Clear();

        #endregion

        #region BIND COMMANDS TO AVOID MODIFICATIONS ON THE ITERATION
        // A missing group is created here, so binding into a group never activated is allowed; it
        // takes effect once SetBindingGroup selects it.
        for (int i = 0; i < bindPressList.Count; i++)
        {
            if (!keyPressGroups.ContainsKey(bindPressList[i].Key))
            {
                keyPressGroups.Add(bindPressList[i].Key, new Dictionary<KeyCode, Action>());
            }

            if (!keyPressGroups[bindPressList[i].Key].ContainsKey(bindPressList[i].Value.Key))
            {
                keyPressGroups[bindPressList[i].Key].Add(bindPressList[i].Value.Key, bindPressList[i].Value.Value);
            }
            else
            {
                keyPressGroups[bindPressList[i].Key][bindPressList[i].Value.Key] = bindPressList[i].Value.Value;
            }
        }

        bindPressList.Clear();

        for (int i = 0; i < bindHoldList.Count; i++)
        {
            if (!keyHoldGroups.ContainsKey(bindHoldList[i].Key))
            {
                keyHoldGroups.Add(bindHoldList[i].Key, new Dictionary<KeyCode, Action>());
            }

            if (!keyHoldGroups[bindHoldList[i].Key].ContainsKey(bindHoldList[i].Value.Key))
            {
                keyHoldGroups[bindHoldList[i].Key].Add(bindHoldList[i].Value.Key, bindHoldList[i].Value.Value);
            }
            else
            {
                keyHoldGroups[bindHoldList[i].Key][bindHoldList[i].Value.Key] = bindHoldList[i].Value.Value;
            }
        }

        bindHoldList.Clear();

        for (int i = 0; i < bindReleaseList.Count; i++)
        {
            if (!keyReleaseGroups.ContainsKey(bindReleaseList[i].Key))
            {
                keyReleaseGroups.Add(bindReleaseList[i].Key, new Dictionary<KeyCode, Action>());
            }

            if (!keyReleaseGroups[bindReleaseList[i].Key].ContainsKey(bindReleaseList[i].Value.Key))
            {
                keyReleaseGroups[bindReleaseList[i].Key].Add(bindReleaseList[i].Value.Key, bindReleaseList[i].Value.Value);
            }
            else
            {
                keyReleaseGroups[bindReleaseList[i].Key][bindReleaseList[i].Value.Key] = bindReleaseList[i].Value.Value;
            }
        }

        bindReleaseList.Clear();
        #endregion

        #region PROCESS KEYBOARD AND MOUSE MOVEMENT GROUPS BINDING
        if (mouseHook.Count > 0)
        {
            float x = Input.mousePosition.x;
            float y = Input.mousePosition.y;

            // Iterates a copy, so a hook may hook or unhook movement while this loop runs.
            foreach (var command in mouseHook.ToArray())
            {
                command(x, y);
            }
        }

        // foreach reads keyPress once. If a press action calls SetBindingGroup, the rest of this
        // loop still uses the old group, while the hold and release loops below use the new one.
        foreach (var pair in keyPress)
        {
            if (Input.GetKeyDown(pair.Key))
            {
                pair.Value();
            }
        }

        // GetKey is also true on the frame the key goes down, so a key with both press and hold
        // actions runs both on that frame.
        foreach (var pair in keyHold)
        {
            if (Input.GetKey(pair.Key))
            {
                pair.Value();
            }
        }

        foreach (var pair in keyRelease)
        {
            if (Input.GetKeyUp(pair.Key))
            {
                pair.Value();
            }
        }
        #endregion

        #region PROCESS MOUSE INTERACTIONS

        // While disabled, the static cursor state is frozen. On re-enabling, an object still under
        // the cursor gets no new MouseEnter because it equals the stored previous one.
        if (mouseEvents)
        {
            ProcessMouseEvents();
        }

        #endregion
    }


    #endregion

    #region Internal Methods

    /// <summary>
    /// Cursor state kept between frames: the interactable under the cursor last frame and this
    /// frame, plus the hit and parent walk used to find it.
    /// </summary>
    static RaycastHit rayHit;
    static IMouseInteractable prevMI;
    static IMouseInteractable currentMI;
    static Transform parent;
    static void ProcessMouseEvents()
    {
        prevMI = currentMI;

        // Casts from the main camera through the cursor for at most 1000 units; a miss clears the
        // current interactable.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out rayHit, 1000f))
        {
            if (rayHit.collider != null)
            {  //get interactble element below cursor

                currentMI = rayHit.collider.GetComponent<IMouseInteractable>();

                // When the hit collider has no IMouseInteractable, the code climbs the parents
                // until one has it or the root is passed, so a child collider can stand for an
                // interactable ancestor.
                if (currentMI == null)
                {
                    parent = rayHit.transform.parent;
                    while (parent != null && currentMI == null)
                    {
                        currentMI = parent.GetComponent<IMouseInteractable>();
                        parent = parent.parent;
                    }
                }
            }
            else
            {
                currentMI = null;
            }
        }
        else
        {
            currentMI = null;

        }

        if (currentMI != null)
        {
            // MouseEnter on the new object runs before MouseExit on the old one below. Down and up
            // go only to the object under the cursor this frame, and only for the left button.
            if (currentMI != prevMI)
            {
                currentMI.MouseEnter();
            }

            if (Input.GetMouseButtonDown(0))
            {
                currentMI.MouseDown();
            }

            if (Input.GetMouseButtonUp(0))
            {
                currentMI.MouseUp();
            }
        }

        if (prevMI != null && currentMI != prevMI)
        {
            prevMI.MouseExit();
        }
    }

    #endregion

    #region External Methods

    public static void EnableMouseEvents()
    {
        Instance.mouseEvents = true;
    }

    public static void DisableMouseEvents()
    {
        Instance.mouseEvents = false;
    }

    /// <summary>
    /// Only non-null actions are queued, so passing null for one kind leaves that kind's existing
    /// binding on the key unchanged.
    /// </summary>
    public static void BindKey(string groupName, KeyCode key, Action press, Action hold, Action release)
    {
        if (press != null)
        {
            BindKeyPress(groupName, key, press);
        }

        if (hold != null)
        {
            BindKeyHold(groupName, key, hold);
        }

        if (release != null)
        {
            BindKeyRelease(groupName, key, release);
        }
    }

    public static void BindKeyPress(string groupName, KeyCode key, Action command)
    {
        Instance.bindPressList.Add(new KeyValuePair<string, KeyValuePair<KeyCode, Action>>(groupName, new KeyValuePair<KeyCode, Action>(key, command)));
    }

    public static void BindKeyHold(string groupName, KeyCode key, Action command)
    {
        Instance.bindHoldList.Add(new KeyValuePair<string, KeyValuePair<KeyCode, Action>>(groupName, new KeyValuePair<KeyCode, Action>(key, command)));
    }

    public static void BindKeyRelease(string groupName, KeyCode key, Action command)
    {
        Instance.bindReleaseList.Add(new KeyValuePair<string, KeyValuePair<KeyCode, Action>>(groupName, new KeyValuePair<KeyCode, Action>(key, command)));
    }

    public static void UnBindKeyPress(string groupName, KeyCode key)
    {
        Instance.unBindPressList.Add(new KeyValuePair<string, KeyCode>(groupName, key));
    }

    public static void UnBindKeyHold(string groupName, KeyCode key)
    {
        Instance.unBindHoldList.Add(new KeyValuePair<string, KeyCode>(groupName, key));
    }

    public static void UnBindKeyRelease(string groupName, KeyCode key)
    {
        Instance.unBindReleaseList.Add(new KeyValuePair<string, KeyCode>(groupName, key));
    }

    /// <summary>
    /// Queues removal of all three kinds; removing a key or group that has no binding does nothing
    /// when applied.
    /// </summary>
    public static void UnBindKey(string groupName, KeyCode key)
    {
        UnBindKeyHold(groupName, key);
        UnBindKeyPress(groupName, key);
        UnBindKeyRelease(groupName, key);
    }

    /// <summary>
    /// Null commands are ignored, a command already in the group is not added twice, and a missing
    /// group is created. If the group is active, the change shows at once because mouseHook is the
    /// same list.
    /// </summary>
    public static void HookMouseMovement(string groupName, Action<float, float> command)
    {

        if (command == null)
        {
            return;
        }

        if (!Instance.mouseHookGroups.ContainsKey(groupName))
        {
            Instance.mouseHookGroups.Add(groupName, new List<Action<float, float>>());
        }

        if (!Instance.mouseHookGroups[groupName].Contains(command))
        {
            Instance.mouseHookGroups[groupName].Add(command);
        }
    }

    /// <summary>
    /// An unknown group is ignored, and List.Remove drops only the first matching command.
    /// </summary>
    public static void UnHookMouseMovement(string groupName, Action<float, float> command)
    {
        if (Instance.mouseHookGroups.ContainsKey(groupName))
        {
            Instance.mouseHookGroups[groupName].Remove(command);
        }
    }


    /// <summary>
    /// Creates empty dictionaries and a hook list for a new group name, then points the active
    /// fields at that group and raises OnBindingGroupChanged with the name.
    /// </summary>
    public static void SetBindingGroup(string groupName)
    {
        if (!Instance.keyPressGroups.ContainsKey(groupName))
        {
            Instance.keyPressGroups.Add(groupName, new Dictionary<KeyCode, Action>());
        }

        if (!Instance.keyHoldGroups.ContainsKey(groupName))
        {
            Instance.keyHoldGroups.Add(groupName, new Dictionary<KeyCode, Action>());
        }

        if (!Instance.keyReleaseGroups.ContainsKey(groupName))
        {
            Instance.keyReleaseGroups.Add(groupName, new Dictionary<KeyCode, Action>());
        }

        if (!Instance.mouseHookGroups.ContainsKey(groupName))
        {
            Instance.mouseHookGroups.Add(groupName, new List<Action<float, float>>());
        }

        Instance.keyPress = Instance.keyPressGroups[groupName];
        Instance.keyHold = Instance.keyHoldGroups[groupName];
        Instance.keyRelease = Instance.keyReleaseGroups[groupName];
        Instance.mouseHook = Instance.mouseHookGroups[groupName];

        Instance.currentGroup = groupName;

        if (OnBindingGroupChanged != null)
        {
            OnBindingGroupChanged(groupName);
        }
    }

    #endregion
}
