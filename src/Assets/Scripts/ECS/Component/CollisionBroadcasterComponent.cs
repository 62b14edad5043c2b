/*
 * Stores callbacks by collision event type and then by tag, in a two-level dictionary that creates
 * missing levels on demand.
 */
using System.Collections.Generic;
using System;

public class CollisionBroadcasterComponent : IComponent
{
    public CollisionHook collisionHook;
    public Dictionary<CollisionEventType, Dictionary<string, List<Action>>> collisionMessages = new Dictionary<CollisionEventType, Dictionary<string, List<Action>>>();

    public void AddEvent(CollisionEventType type, string tag, params Action[] message)
    {
        for (int i = 0; i < message.Length; i++)
        {
            // Each callback is added in turn, so an empty params call adds nothing and creates no
            // dictionary entries.
            AddEvent(type, tag, message[i]);
        }
    }

    public void AddEvent(CollisionEventType type, string tag, Action message)
    {
        Dictionary<string, List<Action>> dictOnType;
        if (!collisionMessages.TryGetValue(type, out dictOnType))
        {
            dictOnType = new Dictionary<string, List<Action>>();
            collisionMessages.Add(type, dictOnType);
        }
        List<Action> messages;
        if (dictOnType == null || !dictOnType.TryGetValue(tag, out messages))
        {
            messages = new List<Action>();
            dictOnType.Add(tag, messages);
        }

        // Duplicates are kept; adding the same callback twice stores it twice.
        messages.Add(message);
    }
}
