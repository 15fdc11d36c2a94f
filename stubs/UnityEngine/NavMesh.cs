// Stand-in for the game engine's navigation: straight paths, and agents that move straight toward
// their destination at their speed.
namespace UnityEngine
{
    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public static class NavMesh
    {
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // Straight two-corner path, always true, areaMask ignored; Unity searches the baked
            // NavMesh and can fail.
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }

    public class NavMeshObstacle : Behaviour
    {
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        private Vector3? target;
        private bool stopped;

        public Vector3 velocity { get; private set; }

        public bool pathPending
        {
            get { return false; }
        }

        public Vector3 destination
        {
            get { return target ?? transform.position; }
            set { SetDestination(value); }
        }

        public float remainingDistance
        {
            get { return target == null ? 0f : Vector3.Distance(transform.position, target.Value); }
        }

        public bool SetDestination(Vector3 position)
        {
            target = position;
            return true;
        }

        public void Stop()
        {
            stopped = true;
        }

        public void Resume()
        {
            stopped = false;
        }

        internal void Step(float deltaTime)
        {
            if (target == null || stopped || deltaTime <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 from = transform.position;
            // No acceleration, and stoppingDistance is ignored, unlike Unity's agent.
            transform.position = Vector3.MoveTowards(from, target.Value, speed * deltaTime);
            velocity = (transform.position - from) / deltaTime;
        }
    }
}
