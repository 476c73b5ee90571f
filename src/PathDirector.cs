/*
 * Moves the walking character through its NavMeshAgent and judges arrival. Update measures the
 * real speed each frame from the change in transform position. HasArrivedAtDestination combines
 * that speed with the distance to the agent's current destination, so WifeDirector can poll it
 * after each SetNewDestinationPoint.
 */
using UnityEngine;

/*
 * Basic Wrapper around the Unity NavMeshAgent
 * Can be commanded to "Stop", and "Set a new destination point"
 *  - Can also determine if it is "Close enough" to its destination
 */
public class PathDirector : MonoBehaviour {

	/* Constants */
	const float	ArrivalDistanceThreshold	= 1.0f;
	const float	ArrivalSpeedThreshold		= 0.5f;

	/* Attributes */
	protected NavMeshAgent	AgentRef;				// Reference to Nav Mesh Agent
	protected Transform		TransformRef;			// Reference to transform

	protected Vector3		PreviousPosition;		// To calculate speed of agent
	protected Vector3		CurrentVelocity = Vector3.zero;


	/* Methods */
	void Awake () {
		this.TransformRef		= GetComponent<Transform> ();
		this.AgentRef			= GetComponent<NavMeshAgent> ();
		// Seeding with the current position keeps the first Update's speed from being measured
		// against the origin.
		this.PreviousPosition	= TransformRef.position;

		if (!AgentRef) {
			Debug.LogError ("AgentRef returned NULL on PathDirector!");
		}
	}

	void Update () {
		this.CurrentVelocity	= (TransformRef.position - PreviousPosition) / Time.deltaTime;
		this.PreviousPosition	= TransformRef.position;
	}

	/*
	 * Sets new destination for walking character
	 */
	public void SetNewDestinationPoint(Vector3 NewDestination) {
		this.AgentRef.destination = NewDestination;
	}

	/*
	 * Prevents walking character from moving;
	 * Movement can be re-enabled via a call to SetNewDestinationPoint
	 */
	public void Halt() {
		this.AgentRef.Stop ();
	}

	/*
	 * Determines if the agent is "Close Enough" to its intended destination
	 */
	public bool HasArrivedAtDestination() {
		// Both tests use squared lengths. Speed squared is compared with 0.5 squared (0.25), while
		// distance squared is compared with 1.0 directly, a 1-unit radius only because 1 squared
		// is 1. Example: 0.9 units away at 0.4 units/s gives 0.81 ≤ 1 and 0.16 ≤ 0.25, so it has
		// arrived.
		if (CurrentVelocity.sqrMagnitude <= ArrivalSpeedThreshold * ArrivalSpeedThreshold) {
			if ((TransformRef.position - AgentRef.destination).sqrMagnitude <= ArrivalDistanceThreshold) {
				return true;
			}
		}

		return false;
	}
}
