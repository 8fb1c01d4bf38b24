/*
 * KeepInSquareArea variant whose FixedUpdate does nothing in each physics step.
 */
using UnityEngine;

public class KeepInSquareAreaNoFixedUpdate : KeepInSquareArea {

	private void FixedUpdate()
	{
		
	}
}
