/*
 * Small generic helpers for lists, arrays and sequences, plus a reflection query for concrete
 * subclasses. Random and LastFast return default(T) on empty input instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class IXVELIXExtensions
{
    public static T Random<T>(this IEnumerable<T> items)
    {
        // Reuses an IList as it is; any other sequence is copied once so that Count and indexing
        // work.
        IList<T> list = items as IList<T> ?? items.ToList();
        // Integer Range excludes its maximum, so every index from 0 to Count-1 can be picked.
        return list.Count == 0 ? default(T) : list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static T LastFast<T>(this IList<T> list)
    {
        return list.Count == 0 ? default(T) : list[list.Count - 1];
    }

    public static void AddUnique<T>(this List<T> list, T item)
    {
        if (!list.Contains(item)) list.Add(item);
    }

    public static void AddUniqueError<T>(this List<T> list, T item)
    {
        if (list.Contains(item)) Debug.LogError("Tried to add " + item + " to a list that already holds it");
        else list.Add(item);
    }

    public static T PythonIndex<T>(this List<T> list, int index)
    {
        // A negative index counts from the end: -1 on a list of 4 reads item 3, while -5 still
        // throws.
        return list[index < 0 ? list.Count + index : index];
    }

    public static bool WithinBounds<T>(this T[] array, int index)
    {
        return index >= 0 && index < array.Length;
    }

    public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
    {
        foreach (T item in items) action(item);
    }

    public static string ListAll<T>(this IEnumerable<T> items)
    {
        // A null sequence prints as the word null instead of throwing.
        return items == null ? "null" : "[" + string.Join(", ", items) + "]";
    }

    public static IEnumerable<Type> GetDerivedClassesNoAbstractOrInstances(this Type baseType)
    {
        // Scans only the base type's own assembly.
        return baseType.Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && baseType.IsAssignableFrom(t) && t != baseType);
    }
}
