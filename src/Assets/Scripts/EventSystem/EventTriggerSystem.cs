/*
 * Creates one instance of each concrete EventTriggerBase subclass at startup and stores it under
 * its class name, so the rest of the game looks triggers up by name.
 */
using System;
using System.Collections.Generic;

[InitializeClass(-5)]
public static class EventTriggerSystem {

    public static Dictionary<string, EventTriggerBase> eventTriggers;
    
    [InitializeMethod]
    static void Init() {
        eventTriggers = new Dictionary<string, EventTriggerBase>();
        foreach (Type type in typeof(EventTriggerBase).GetDerivedClassesNoAbstractOrInstances()) {
            // Keys are bare type names, so two trigger classes with the same name in different
            // namespaces make Add throw ArgumentException.
            eventTriggers.Add(type.Name, (EventTriggerBase)Activator.CreateInstance(type));
        }
    }
}
