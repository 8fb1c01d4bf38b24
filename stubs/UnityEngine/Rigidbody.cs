// Stand-in for Unity 4 Rigidbody (engine): gravity, forces, drag and frozen axes, stepped by Physics every fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public float sleepVelocity = 0.14f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		Vector3 pendingAcceleration;
		Vector3 pendingVelocity;

		public Rigidbody()
		{
			Physics.EnsureRegistered();
		}

		// applied at the next fixed step
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force:
					pendingAcceleration += force / m;
					break;
				case ForceMode.Acceleration:
					pendingAcceleration += force;
					break;
				case ForceMode.Impulse:
					pendingVelocity += force / m;
					break;
				default:
					pendingVelocity += force;
					break;
			}
		}

		/// <summary>
		/// Empty in this stub, since bodies here never sleep, unlike Unity, where this wakes a
		/// sleeping body.
		/// </summary>
		public void WakeUp()
		{
		}

		/// <summary>
		/// Only linear motion is stepped here: angularDrag, sleepVelocity and the rotation freezes
		/// are kept but never applied, unlike Unity.
		/// </summary>
		internal void Integrate(float dt)
		{
			if (isKinematic)
			{
				pendingAcceleration = Vector3.zero;
				pendingVelocity = Vector3.zero;
				return;
			}
			Vector3 v = velocity + pendingAcceleration * dt + pendingVelocity;
			pendingAcceleration = Vector3.zero;
			pendingVelocity = Vector3.zero;
			if (useGravity)
			{
				v += Physics.gravity * dt;
			}
			v *= Mathf.Clamp01(1f - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0)
			{
				v.x = 0f;
			}
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0)
			{
				v.y = 0f;
			}
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0)
			{
				v.z = 0f;
			}
			velocity = v;
			if (v != Vector3.zero)
			{
				transform.position = transform.position + v * dt;
			}
		}
	}
}
