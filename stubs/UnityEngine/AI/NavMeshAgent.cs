// Stand-in for Unity's UnityEngine.AI.NavMeshAgent (engine stand-in; not Unity's code): no navigation
// mesh here, an enabled agent that is not stopped walks its object straight to the destination at its
// speed, each frame before the scripts' Update, turning to face the way it goes when updateRotation is on.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private bool _hasPath;
        private Vector3 _destination;

        static NavMeshAgent()
        {
            EngineLoop.FrameStarting += MoveAll;
        }

        public float speed { get; set; } = 3.5f;

        public bool isStopped { get; set; }

        public bool updateRotation { get; set; } = true;

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            _hasPath = true;
            return true;
        }

        private static void MoveAll()
        {
            foreach (NavMeshAgent agent in FindObjectsOfType<NavMeshAgent>())
            {
                if (agent.enabled && agent._hasPath && !agent.isStopped)
                {
                    Vector3 way = agent._destination - agent.transform.position;
                    float step = agent.speed * Time.deltaTime;
                    agent.transform.position = way.magnitude <= step ? agent._destination : agent.transform.position + way.normalized * step;
                    agent._hasPath = way.magnitude > step;
                    Vector3 flat = new Vector3(way.x, 0f, way.z);
                    if (agent.updateRotation && flat.sqrMagnitude > 1e-6f)
                    {
                        agent.transform.rotation = Quaternion.LookRotation(flat);
                    }
                }
            }
        }
    }
}
