using System.Collections.Generic;

/// <summary>
/// Min-priority queue; values with equal priority come out in insertion order.
/// </summary>
public class PriorityQueue<P,V>
{
	private SortedDictionary<P, LinkedList<V>> list =
		new SortedDictionary<P, LinkedList<V>>();
	
	public void Enqueue (V value, P priority)
	{
		LinkedList<V> linkedList;
		if (!list.TryGetValue (priority, out linkedList)) {
			linkedList = new LinkedList<V> ();
			list.Add (priority, linkedList);
		}
		linkedList.AddLast (value);
	}
	
	//Dequeue and return the minimum value in the queue
	public V Dequeue ()
	{
		// Dequeue on an empty queue throws, so check IsEmpty first.
		SortedDictionary<P, LinkedList<V>>.KeyCollection.Enumerator priorities = list.Keys.GetEnumerator();
		priorities.MoveNext();
		P priority = priorities.Current;
		
		LinkedList<V> linkedList = list [priority];
		V value = linkedList.First.Value;
		linkedList.RemoveFirst();
		if (linkedList.Count == 0) {
			list.Remove (priority);
		}
		return value;
	}

	//Find the value 'value' currently at oldPriority, and move it to newPriority
	public void Replace(V value, P oldPriority, P newPriority) {
		// oldPriority must exist as a key; an emptied list is removed, as Dequeue does.
		LinkedList<V> oldList = list[oldPriority];
		oldList.Remove(value);
		if (oldList.Count == 0) {
			list.Remove (oldPriority);
		}
		Enqueue(value,newPriority);
	}

	public bool IsEmpty {
		get {
			return list.Count == 0;
		}
	}
	
	public override string ToString ()
	{
		string result = string.Empty;
		foreach (P priorityKey in list.Keys) {
			foreach (V value in list[priorityKey]) {
				result += value + ", ";
			}
		}
		
		return result;
	}
}
