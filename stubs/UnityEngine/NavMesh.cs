// Stand-in for the Unity engine's navigation (Unity 5 names in UnityEngine): the path is a
// straight line, and an agent walks it at its speed each frame.
namespace UnityEngine
{
    public sealed class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public static class NavMesh
    {
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // Ignores areaMask and all obstacles and always succeeds with a two-corner straight
            // line, while Unity's path can fail or bend around the mesh.
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3 target;
        bool moving;

        public bool hasPath
        {
            get { return moving; }
        }

        public float remainingDistance
        {
            get { return moving ? Vector3.Distance(transform.position, target) : 0f; }
        }

        public bool SetDestination(Vector3 destination)
        {
            target = destination;
            moving = true;
            return true;
        }

        public void Stop()
        {
            moving = false;
        }

        void Update()
        {
            if (!moving)
                return;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if (Vector3.Distance(transform.position, target) <= stoppingDistance)
                moving = false;
        }
    }
}
