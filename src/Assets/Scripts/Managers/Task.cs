/*
 * Wraps a TaskManager.TaskState around a coroutine, starting it at construction unless autoStart
 * is false, and re-raises its Finished event, whose manual flag is true when Stop ended the run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Task {
	public TaskManager.TaskState task;
	
	public Task(IEnumerator c, bool autoStart=true) {
		task = TaskManager.CreateTask (c);
		task.Finished += TaskFinished;
		if (autoStart) {
			Start();
		}
	}
	
	public bool Running {
		get {
			return task.Running;
		}
	}
	
	public bool Paused {
		get {
			return task.Paused;
		}
	}

	public void Start() {
		task.Start();
	}

	public void Stop() {
		task.Stop();
	}

	public void Pause() {
		task.Pause();
	}

	public void Unpause() {
		task.Unpause();
	}
	
	public delegate void FinishedHandler(bool manual);
	public event FinishedHandler Finished;

	void TaskFinished(bool manual) {
		var handler = Finished;
		if(handler != null) handler(manual);
	}
}
