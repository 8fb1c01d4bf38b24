using System.Collections.Generic;
using UnityEngine;

// Shuffle bag over a list: GetAny gives every item once, in random order, then starts over.
public class RandomList<T> {
	// the caller's list, kept (not copied)
	private List<T> items;
	private List<T> remaining = new List<T>();
	private List<T> removed = new List<T>();

	public RandomList(List<T> items) {
		this.items = items;
	}

	public T GetAny() {
		if (remaining.Count == 0) {
			Refill();
		}
		if (remaining.Count == 0) {
			return default(T);
		}
		int index = Random.Range(0, remaining.Count);
		T item = remaining[index];
		remaining.RemoveAt(index);
		return item;
	}

	public void Reset() {
		remaining.Clear();
	}

	// the item is never given again, also after a refill
	public void RemoveFromRemaining(T item) {
		removed.Add(item);
		remaining.Remove(item);
	}

	private void Refill() {
		foreach (T item in items) {
			if (!removed.Contains(item)) {
				remaining.Add(item);
			}
		}
	}
}
