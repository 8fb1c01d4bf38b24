/*
 * Runs coroutines on one hidden TaskManager object that CreateTask adds on first use. Each
 * TaskState steps its enumerator itself inside CallWrapper, so Pause only idles frames and Stop
 * ends the run at the next step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskManager : MonoBehaviour {
	private static TaskManager singleton;
	
	public class TaskState {
		public delegate void FinishedHandler(bool manual);
		public event FinishedHandler Finished;
		
		IEnumerator coroutine;
		bool running;
		bool paused;
		bool stopped;

		public TaskState(IEnumerator c) {
			coroutine = c;
		}
		public bool Running {
			get {
				return running;
			}
		}
		public bool Paused {
			get {
				return paused;
			}
		}
		public void Pause() {
			paused = true;
		}
		public void Unpause() {
			paused = false;
		}
		public void Start() {
			running = true;
			singleton.StartCoroutine(CallWrapper());
		}
		public void Stop() {
			stopped = true;
			running = false;
		}

		public IEnumerator StartAndWait() {
			running = true;
			yield return singleton.StartCoroutine(CallWrapper());
		}
		IEnumerator CallWrapper() {
			// Waiting one frame before the first step lets a caller subscribe to Finished or pause
			// right after Start.
			yield return null;
			IEnumerator e = coroutine;
			while (running) {
				if (paused) {
					yield return null;
				} else {
					if (e != null && e.MoveNext()) {
						// Returning e.Current hands nested yields, such as waits, back to Unity.
						yield return e.Current;
					} else {
						running = false;
					}
				}
			}
			var handler = Finished;
			// Finished receives true only when Stop was called.
			if(handler != null) handler(stopped);
		}
	}
	
	public static TaskState CreateTask(IEnumerator coroutine) { 
		if (singleton == null) {
			var go = new GameObject("TaskManager");
			singleton = go.AddComponent<TaskManager>();
		}
		return new TaskState(coroutine);
	}
}
