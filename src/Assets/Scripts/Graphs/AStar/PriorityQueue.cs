using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Lowest priority comes out first. Items sharing a priority keep insertion order, since each key
/// holds its own list.
/// </summary>
public class PriorityQueue<Titem, Tpriority> {

	SortedDictionary<Tpriority, LinkedList<Titem>> dict;
	int count;

	public PriorityQueue() {
		this.dict = new SortedDictionary<Tpriority, LinkedList<Titem>>();
	}

	/// <summary>
	/// Gets or sets the count.
	/// </summary>
	/// <value>The count.</value>
	public int Count {
		get { return count; }
		set { count = value; }
	}

	/// <summary>
	/// Enqueue items with priority.
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="priority">Priority.</param>
	public void Enqueue(Titem item, Tpriority priority) {
		if (!dict.ContainsKey(priority)) {
			dict.Add(priority, new LinkedList<Titem>());
		}
		dict[priority].AddLast(item);
		count += 1;
	}

	/// <summary>
	/// Dequeues the lowest priority item.
	/// </summary>
	/// <returns>The dequeue.</returns>
	/// <exception cref="System.Exception">PriorityQueue is empty. ERROR!</exception>
	public Titem Dequeue() {
		// The guard relies on count matching the stored items.
		if(count > 0) {
			using (var enumerator = dict.GetEnumerator()) {
				// The sorted dictionary enumerates keys in ascending order, so the first entry
				// holds the lowest priority.
				enumerator.MoveNext();
				var value = enumerator.Current.Value.First.Value;
				enumerator.Current.Value.RemoveFirst();
				// Empty lists are removed so that the first key always has an item to dequeue.
				if (enumerator.Current.Value.Count == 0) {
					dict.Remove(enumerator.Current.Key);
				}
				count -= 1;
				return value;
			}
		}
		throw new System.Exception("ERROR: Tried to dequeue from empty PriorityQueue<" + typeof(Titem).Name + ", " + typeof(Tpriority).Name + ">.");
	}
}
