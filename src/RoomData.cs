/*
 * Inspector settings for one room, which InteractivePointManager and WifeDirector read to place
 * the wife and time her visits.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * Utility class used for easily defining individual room data
 */
[System.Serializable]
public class RoomData {

	/* Attributes */
	public Transform					ParentObject;			// Parent/Root Room Object, used to auto-search for connected interactive points
	public Transform					RoomEntrancePoint;		// Where the wife spawns in, when changing room
	[HideInInspector]
	public List<InteractivePoint>		InteractivePoints;		// Generated at runtime

	/// <summary>
	/// This is tested only when a targeting pause ends, so a stay can run past it.
	/// </summary>
	public float						TimeToSpendInRoom = 30.0f;
}
