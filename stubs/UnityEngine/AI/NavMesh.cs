// Stand-in for Unity's navigation (UnityEngine.AI): NavMesh, NavMeshAgent, NavMeshPath, NavMeshHit.
// The whole world is walkable and every path is the straight line; an agent walks straight to its
// destination at its speed and stops there.
using StandIn;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; internal set; }
    }

    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour, ITick, ILive
    {
        Vector3 destinationValue, simulatedPosition;
        bool hasPath;

        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float baseOffset { get; set; }
        public float radius { get; set; } = 0.5f;
        public float stoppingDistance { get; set; }
        public int walkableMask { get; set; } = -1;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public Vector3 velocity { get; private set; }

        // the agent's own position: the transform's while it moves the transform
        public Vector3 nextPosition
        {
            get { return updatePosition ? transform.position : simulatedPosition; }
            set
            {
                simulatedPosition = value;
                if (updatePosition) transform.position = value;
            }
        }

        // without a path, the destination is where the agent stands
        public Vector3 destination
        {
            get { return hasPath ? destinationValue : nextPosition; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) return false;
            destinationValue = target;
            hasPath = true;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new[] { nextPosition, targetPosition };
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            hasPath = false;
            velocity = Vector3.zero;
            nextPosition = newPosition;
            return true;
        }

        void ITick.Tick()
        {
            if (updatePosition) simulatedPosition = transform.position;
            Vector3 to = destinationValue - simulatedPosition;
            if (!hasPath || to.magnitude <= Mathf.Max(stoppingDistance, 0.01f)) { velocity = Vector3.zero; return; }
            Vector3 step = Vector3.ClampMagnitude(to, speed * Time.deltaTime);
            velocity = Time.deltaTime > 0f ? step / Time.deltaTime : Vector3.zero;
            nextPosition = simulatedPosition + step;
            Vector3 facing = new Vector3(step.x, 0f, step.z);
            if (updateRotation && facing.sqrMagnitude > 1e-10f) transform.rotation = Quaternion.LookRotation(facing);
        }

        // an agent that is switched off loses its path and starts again from where its transform is
        void ILive.LiveChanged(bool live)
        {
            hasPath = false;
            velocity = Vector3.zero;
            simulatedPosition = transform.position;
        }
    }
}
