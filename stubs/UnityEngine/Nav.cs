// Stand-in for Unity 4 navigation (engine): the floor the host gives is all walkable; agents walk straight to their destination at their speed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct NavMeshHit
	{
		public Vector3 position;
		public Vector3 normal;
		public float distance;
		public bool hit;
	}

	public static class NavMesh
	{
		// Host API: the walkable floor of the loaded scene (the top faces of these colliders). With no live
		// floor every point is walkable.
		public static readonly List<Collider> floors = new List<Collider>();

		// the nearest floor point within maxDistance
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			// In this stub, areaMask is ignored and the result is the top face of a floor
			// collider's bounding box, whereas Unity samples a baked navmesh.
			hit = new NavMeshHit();
			floors.RemoveAll(floor => floor == null);
			if (floors.Count == 0)
			{
				hit.position = sourcePosition;
				hit.normal = Vector3.up;
				hit.hit = true;
				return true;
			}
			float nearest = float.PositiveInfinity;
			foreach (Collider floor in floors)
			{
				Bounds bounds = floor.bounds;
				Vector3 point = new Vector3(Mathf.Clamp(sourcePosition.x, bounds.min.x, bounds.max.x), bounds.max.y,
					Mathf.Clamp(sourcePosition.z, bounds.min.z, bounds.max.z));
				float distance = Vector3.Distance(sourcePosition, point);
				if (distance < nearest && distance <= maxDistance)
				{
					nearest = distance;
					hit.position = point;
					hit.normal = Vector3.up;
					hit.distance = distance;
					hit.hit = true;
				}
			}
			return hit.hit;
		}
	}

	public class NavMeshObstacle : Behaviour
	{
		public bool carving;
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float acceleration = 8f;
		public float stoppingDistance;
		public bool autoBraking = true;
		public bool updateRotation = true;

		Vector3 target;
		bool hasTarget;
		bool moving;
		bool stopped;
		Vector3 currentVelocity;

		static NavMeshAgent()
		{
			Engine.RegisterFrameSystem(UpdateAll);
		}

		// the destination on the floor: the agent's own height is kept
		public Vector3 destination
		{
			get { return hasTarget ? target : transform.position; }
			set { SetDestination(value); }
		}

		public bool hasPath
		{
			get { return moving; }
		}

		public bool pathPending
		{
			// Always false here because no path is ever computed, whereas Unity reports true while
			// a path is still being calculated.
			get { return false; }
		}

		public float remainingDistance
		{
			get { return moving ? Vector3.Distance(transform.position, target) : 0f; }
		}

		public Vector3 velocity
		{
			get { return currentVelocity; }
		}

		public bool SetDestination(Vector3 position)
		{
			if (!isActiveAndEnabled)
			{
				Engine.Print("error \"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
				return false;
			}
			target = new Vector3(position.x, transform.position.y, position.z);
			hasTarget = true;
			moving = true;
			stopped = false;
			return true;
		}

		public void Stop()
		{
			stopped = true;
			currentVelocity = Vector3.zero;
		}

		public void Resume()
		{
			stopped = false;
		}

		public void ResetPath()
		{
			moving = false;
			currentVelocity = Vector3.zero;
		}

		static void UpdateAll(float dt)
		{
			foreach (NavMeshAgent agent in Engine.Live<NavMeshAgent>())
			{
				if (agent != null)
				{
					agent.Tick(dt);
				}
			}
		}

		void Tick(float dt)
		{
			if (!isActiveAndEnabled)
			{
				// a disabled agent leaves the navmesh and forgets its path
				hasTarget = false;
				moving = false;
				stopped = false;
				currentVelocity = Vector3.zero;
				return;
			}
			if (!moving || stopped)
			{
				currentVelocity = Vector3.zero;
				return;
			}
			Vector3 position = transform.position;
			target.y = position.y;
			Vector3 toTarget = target - position;
			float distance = toTarget.magnitude;
			if (distance <= stoppingDistance || distance < 1e-4f)
			{
				moving = false;
				currentVelocity = Vector3.zero;
				return;
			}
			// The agent goes in a straight line at full speed from its first step, and
			// acceleration and autoBraking are never read, whereas Unity speeds up, brakes, and
			// follows a path around obstacles.
			float step = Mathf.Min(speed * dt, distance - stoppingDistance);
			Vector3 direction = toTarget / distance;
			currentVelocity = dt > 0f ? direction * (step / dt) : Vector3.zero;
			transform.position = position + direction * step;
			if (updateRotation && speed > 0f)
			{
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(direction), angularSpeed * dt);
			}
			if (distance - step <= stoppingDistance + 1e-4f)
			{
				moving = false;
			}
		}
	}
}
