/*
 * Picks a random item with probability proportional to its ticket count. Each entry stores the
 * running ticket total as its upper bound, and a draw picks a ticket and scans for the first bound
 * above it.
 */
using UnityEngine;
using System.Collections.Generic;
using SEDER = IXVELIX.SimpleEntityDataExchangableHelper;
using FullSerializer;

[fsObject(MemberSerialization = fsMemberSerialization.OptIn)]
public class ChanceBag
{
    [SaveLocal] public int totalTickets = 0;
    [SaveLocal] public List<KeyValuePair<object, int>> items = new List<KeyValuePair<object, int>>();

    public void AddItemChance(object item, int chanceTickets)
    {
        // With chances 3 and 5 the bounds are 3 and 8, so tickets 0–2 pick the first item and 3–7
        // the second.
        items.Add(new KeyValuePair<object, int>(item, totalTickets + chanceTickets));
        totalTickets += chanceTickets;
    }

    public T DrawItem<T>(){
        return (T)DrawItem();
    }

    public object DrawItem() // this is very efficient! other methods of random weighted selection use chance percentages, where as this uses bounded URs
    {
        if ( items.Count == 0)
        {
            Debug.LogError("No items in bag");
        }
        // The integer overload excludes the maximum, so tickets run 0 to totalTickets-1.
        int ticket = UnityEngine.Random.Range(0, totalTickets);
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].Value > ticket)
            {
                return items[i].Key;
            }
        }
        // Reached when the bag is empty, after the logged error.
        return null;
    }

    public void Clear()
    {
        items.Clear();
        totalTickets = 0;
    }
}
