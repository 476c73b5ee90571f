/*
 * Marks a spot the wife walks to; Start stores its own Transform as StandingPosition.
 */
using UnityEngine;

public class InteractivePoint : MonoBehaviour {

	/* Attributes */
	[HideInInspector]
	public Transform StandingPosition;

	/* Methods */
	void Start() {
		this.StandingPosition = GetComponent<Transform>();		
	}

	void Update() {
			
	}
}
