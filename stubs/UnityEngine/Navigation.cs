// Engine stand-in: Unity's NavMeshAgent and NavMeshObstacle, with no navmesh: the ground is a flat plane and the
// agent walks a straight line to its destination at its speed each frame, turning at its angularSpeed.
using System;

namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, angularSpeed = 120f;
		Vector3 m_Destination;
		public bool hasPath { get; private set; }
		// A path is found at once here, never pending.
		public bool pathPending { get { return false; } }

		public bool SetDestination(Vector3 target)
		{
			if (!enabled || !gameObject.activeInHierarchy)
			{
				Debug.LogError("SetDestination: the agent on " + name + " is off or inactive");
				return false;
			}
			m_Destination = target;
			hasPath = true;
			return true;
		}
		// No off-mesh links on a plane.
		public void ActivateCurrentOffMeshLink(bool activated) { }

		// One frame of walking (run by the host after Update); a disabled agent loses its path, as in Unity.
		internal void Move(float dt)
		{
			if (!enabled) { hasPath = false; return; }
			if (!hasPath || speed <= 0f) return;
			Vector3 p = transform.position, to = new Vector3(m_Destination.x, p.y, m_Destination.z) - p;
			float left = to.magnitude;
			if (left <= 0.0001f) { hasPath = false; return; }
			Vector3 dir = to / to.magnitude;
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), angularSpeed * dt);
			// Full speed at once and stops exactly at the target, while Unity's agent accelerates.
			transform.position = p + dir * Math.Min(left, speed * dt);
		}

		internal static void StepAll(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (NavMeshAgent a in go.GetComponents<NavMeshAgent>()) if (!a.destroyed) a.Move(dt);
		}
	}

	public class NavMeshObstacle : Behaviour { }
}
