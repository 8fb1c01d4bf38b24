using System.Collections.Generic;
using UnityEngine;

// Sends a message to its own object, its children and the objects that listen to it.
public class DispatchingMonoBehaviour : MonoBehaviour {
	private List<GameObject> listeners = new List<GameObject>();

	public void AddEventListener(GameObject listener) {
		listeners.Add(listener);
	}

	public void DispatchMessage(string message, object parameter) {
		BroadcastMessage(message, parameter, SendMessageOptions.DontRequireReceiver);
		foreach (GameObject listener in listeners) {
			if (listener != null) {
				listener.SendMessage(message, parameter, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
