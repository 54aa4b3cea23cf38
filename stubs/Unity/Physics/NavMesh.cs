// Stand-in for UnityEngine.NavMeshAgent, NavMesh, NavMeshHit, OffMeshLink and ObstacleAvoidanceType (Unity 5.3/5.4,
// absent here): what has ground under it (a collider other than the monsters' bodies) is walkable; an agent walks
// straight, level, toward its destination at its speed each fixed step, stops at the edge of the ground and turns
// toward where it walks; SamplePosition answers the point itself.
namespace UnityEngine
{
	public enum ObstacleAvoidanceType
	{
		MedQualityObstacleAvoidance = 2,
		GoodQualityObstacleAvoidance = 3,
		HighQualityObstacleAvoidance = 4
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		public bool updateRotation = true;
		public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public int avoidancePriority = 50;

		Vector3 target, walking;
		bool hasPath, stopped;

		public Vector3 destination
		{
			get { return target; }
			set { SetDestination(value); }
		}

		public bool isOnNavMesh { get { return enabled && gameObject.activeInHierarchy; } }
		public bool pathPending { get { return false; } }
		public Vector3 velocity { get { return walking; } }

		public float remainingDistance { get { return hasPath ? Flat(target - transform.position).magnitude : 0f; } }

		static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

		public bool SetDestination(Vector3 target)
		{
			if (!isOnNavMesh)
				return false;
			this.target = target;
			hasPath = true;
			return true;
		}

		public void ResetPath() { hasPath = false; }
		public void Stop() { stopped = true; walking = Vector3.zero; }
		public void Resume() { stopped = false; }
		public void Move(Vector3 offset)
		{
			if (Walkable(transform.position + offset))
				transform.position += offset;
		}

		static bool Walkable(Vector3 p)
		{
			RaycastHit hit;
			return Physics.Raycast(p + Vector3.up * 0.5f, Vector3.down, out hit, 2f, ~(1 << 17), QueryTriggerInteraction.Ignore);
		}

		/// <summary>
		/// Always moves and answers true; Unity's Warp returns false and leaves the agent where no
		/// navmesh is near the point.
		/// </summary>
		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			return true;
		}

		internal void Step(float dt)
		{
			walking = Vector3.zero;
			if (!hasPath || stopped)
				return;
			Vector3 d = Flat(target - transform.position);
			float dist = d.magnitude;
			if (dist <= stoppingDistance || dist < 1e-4f)
				return;
			Vector3 dir = d / dist;
			Vector3 next = transform.position + dir * Mathf.Min(speed * dt, dist);
			if (!Walkable(next))
				return;
			transform.position = next;
			walking = dir * speed;
			if (updateRotation)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), 120f * dt);
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public static class NavMesh
	{
		/// <summary>
		/// maxDistance and areaMask are ignored and the answer is always true; Unity returns false
		/// when no navmesh point lies within maxDistance.
		/// </summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}

		public static int GetAreaFromName(string areaName)
		{
			switch (areaName)
			{
				case "Walkable": return 0;
				case "Not Walkable": return 1;
				case "Jump": return 2;
				default: return -1;
			}
		}
	}

	public class OffMeshLink : Component
	{
		public bool activated = true;
	}
}
