/*
 * Holds one RoomData per room, looked up by Room value in InteractivePointManager; the Balcony's
 * points are never collected there.
 */
using UnityEngine;

/*
 * Utility class that defines ALL room data in the game
 * Generally fed onto the Set Dressing manager gameobject
 */
[System.Serializable]
public class ApartmentData {


	/* Attributes */
	public RoomData		Den;
	public RoomData		LivingRoom;
	public RoomData		BedRoom;
	public RoomData		Kitchen;
	public RoomData		BathRoom;
	public RoomData		Balcony;
}
